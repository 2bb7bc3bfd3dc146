/*
 * TTypes is a TMixCollection of Type objects with an indexer typed to Type.
 */
using System;

namespace LORVEBEX.Classes
{
    /// <summary>
    /// 
    /// </summary>
    public class TTypes : TMixCollection
    {
        #region Properties.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        new public Type this[int aIndex]
        {
            // An item that is not a Type reads as null.
            get { return base[aIndex] as Type; }
            set { base[aIndex] = value; }
        }
        
        #endregion

        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        public TTypes() :
            base(typeof(Type))
        {            
        }

        #endregion        
    }
}
