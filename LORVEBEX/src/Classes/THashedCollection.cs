/*
 * THashedCollection keeps a Hashtable from key to item alongside TCollection's list. The
 * overridden DoAdd and DoRemove keep the two in step, taking each key from GetItemKey, which
 * subclasses must override because the base version throws. Add(key, instance) supplies the key
 * directly, and ChangeKey re-files an entry in the table only, leaving the list untouched.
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
    public class THashedCollection : TCollection
    {        
        #region Fields.Public

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public Hashtable HashTable = new Hashtable();

        #endregion

        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItemClass"></param>
        public THashedCollection(Type aItemClass) : 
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
            // A missing key yields null from the Hashtable indexer.
            return HashTable[aKey];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aOldKey"></param>
        /// <param name="aNewKey"></param>
        public void ChangeKey(object aOldKey, object aNewKey)
        {
            object FValue = null;
            
            // This is a reference comparison, so two separately boxed equal values, such as 1 and
            // 1, do not return here; the entry is then removed and re-added under the same key.
            if (aOldKey == aNewKey) return;

            if (HashTable.Contains(aOldKey))
            {
                FValue = HashTable[aOldKey];
                HashTable.Remove(aOldKey);
            }
            
            // Hashtable.Add throws if aNewKey is already present. When aOldKey was absent, the new
            // key maps to null.
            HashTable.Add(aNewKey, FValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public virtual object GetItemKey(object aInstance)
        {
            // Any add or remove that goes through the TCollection overrides needs this to be
            // overridden.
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
            // The instance is filed under the given key without calling GetItemKey, and index -1
            // is passed on to base.DoAdd.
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
            // A key that is already present is repointed to the new instance; the item list still
            // receives the instance as well.
            if (HashTable.Contains(aKey))
                HashTable[aKey] = aInstance;
            else
                HashTable.Add(aKey, aInstance);

            // base.DoAdd is TCollection's implementation, not the override below, so the call does
            // not loop back here.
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
            // Adds made through the base collection get their key from GetItemKey.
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

            // The key is recomputed from the instance at removal time, and the table entry is
            // dropped before the list entry.
            FInstanceKey = GetItemKey(aInstance);

            if (HashTable.Contains(FInstanceKey))
                HashTable.Remove(FInstanceKey);

            base.DoRemove(aIndex, aInstance);
        }

        #endregion
    }
}
