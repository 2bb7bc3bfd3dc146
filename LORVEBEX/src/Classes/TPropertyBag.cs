/*
 * TPropertyBag is an ownable base object whose Assign copies only Owner, after checking that the
 * source is both IPropertyBag and IOwned. Clone builds a new instance of the runtime type through
 * Reflection.CreateClass and fills it through the virtual Assign, so a subclass that overrides
 * Assign also gets its extra state into clones.
 */
using System;
using System.ComponentModel;
 
namespace LORVEBEX.Classes
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class TPropertyBag : LORVEBEX.IPropertyBag, ICloneable, LORVEBEX.IOwned, LORVEBEX.IAssigned
    {
        #region Fields.Private

        private object mOwner;

        #endregion

        #region Properties.Public

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        virtual public object Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public object Parent { get { return Tools.GetParent(Owner); } }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public object RootParent { get { return Tools.GetRootParent(Owner); } }

        #endregion

        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        virtual public void Assign(object aSource)
        {
            // The source must implement both interfaces; anything else throws ArgumentException.
            if (!(aSource is LORVEBEX.IPropertyBag) || !(aSource is LORVEBEX.IOwned))
                throw new ArgumentException(
                    "ArgumentException: LORVEBEX.Classes.TPropertyBag.Assign");

            // Owner is the only state copied at this level.
            Owner = (aSource as LORVEBEX.IOwned).Owner;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // GetType returns the subclass type, so the clone is of the derived type and Assign
            // dispatches to its override.
            object FValue = 
                Reflection.CreateClass(this.GetType());
            (FValue as IAssigned).Assign(this);

            return FValue;
        }
       
        #endregion
    }
}
