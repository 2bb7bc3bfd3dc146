/*
 * TSortedCollection keeps a SortedList from key to item alongside TCollection's list, so items can
 * be looked up by key in key order. The DoAdd and DoRemove overrides keep both structures in step,
 * taking keys from GetItemKey, which a subclass must override because the base version throws.
 * Keys must be non-null and comparable with one another, as SortedList requires. ChangeKey
 * re-files an entry in the sorted list only.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace LORVEBEX.Classes
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class TSortedCollection : TCollection
    {        
        #region Fields.Public

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public readonly SortedList SortedList = new SortedList();

        #endregion

        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItemClass"></param>
        public TSortedCollection(Type aItemClass) : 
            base(aItemClass)
        {
        }

        #endregion

        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aKey"></param>
        /// <returns></returns>
        public object GetItemByKey(object aKey)
        {
            // A missing key yields null from the SortedList indexer.
            return SortedList[aKey];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aOldKey"></param>
        /// <param name="aNewKey"></param>
        public void ChangeKey(object aOldKey, object aNewKey)
        {
            object FValue = null;
            
            // This is a reference comparison; equal boxed values still go on to be removed and
            // re-added under the same key.
            if (aOldKey == aNewKey) return;

            if (SortedList.Contains(aOldKey))
            {
                FValue = SortedList[aOldKey];
                SortedList.Remove(aOldKey);
            }
            
            // SortedList.Add throws if aNewKey already exists. When aOldKey was absent, the new
            // key maps to null.
            SortedList.Add(aNewKey, FValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public virtual object GetItemKey(object aInstance)
        {
            // Every add or remove that goes through the base collection reaches this method, so a
            // subclass must override it.
            throw new NotImplementedException("LORVEBEX.Classes.THashedCollection: GetItemKey");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public object Add(object aKey, object aInstance)
        {
            // The caller's key is used as given, and index -1 is passed to base.DoAdd.
            return DoAdd(aKey, aInstance, -1);
        }

        #endregion
        #region Methods.Private

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aInstance"></param>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        private object DoAdd(object aKey, object aInstance, int aIndex)
        {                    
            // An existing key is repointed to the new instance, while the list still receives the
            // instance.
            if (SortedList.Contains(aKey))
                SortedList[aKey] = aInstance;
            else
                SortedList.Add(aKey, aInstance);

            // This calls TCollection's DoAdd directly, so it does not re-enter the override.
            return base.DoAdd(aInstance, aIndex);
        }
        
        #endregion
        #region Methods.Protected

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aInstance"></param>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        protected override object DoAdd(object aInstance, int aIndex)
        {            
            // Adds that arrive without a key get theirs from GetItemKey.
            return DoAdd(GetItemKey(aInstance), aInstance, aIndex);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIndex"></param>
        /// <param name="aInstance"></param>
        override public void DoRemove(int aIndex, object aInstance)
        {
            object FInstanceKey;

            // The key is recomputed from the instance, and its sorted entry is removed before the
            // list entry.
            FInstanceKey = GetItemKey(aInstance);

            if (SortedList.Contains(FInstanceKey))
                SortedList.Remove(FInstanceKey);

            base.DoRemove(aIndex, aInstance);
        }

        #endregion
    }
}
