using System;
using System.Collections;
using System.ComponentModel;

namespace LORVEBEX.Classes {
	/// <summary>
	/// Collection
	/// </summary>
	[Serializable()]
	public class TCollection : TObject, ICollection, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable {
		/// <summary>
		/// Indicates that something in the collection was changed
		/// </summary>
		private bool mModified;

		/// <summary>
		/// Internal list
		/// </summary>
		private System.Collections.ArrayList mList = new System.Collections.ArrayList();

		/// <summary>
		/// True, if something in the collection was changed
		/// </summary>
		[Browsable(false)]
		public bool Modified {
			// Set to true by every add, remove and move, and by Clear on a non-empty collection.
			// Assign copies it from the source; nothing else here sets it to false.
			get {
				return mModified;
			}
			set {
				mModified = value;
			}
		}

		/// <summary>
		/// Type of the collection items
		/// </summary>
		private System.Type mItemType;

		/// <summary>
		/// Type of the collection items
		/// </summary>
		[Browsable(false)]
		public virtual System.Type ItemType {
			// Every added item must have exactly this runtime type (see CheckItemType), so
			// subclasses are rejected. While it is null, every add raises.
			get {
				return mItemType;
			}
			set {
				mItemType = value;
			}
		}

		/// <summary>
		/// Triggered when object is added to collection
		/// </summary>
		public event EventHandler OnAddition;

		/// <summary>
		/// Triggered when object is going to be deleted
		/// </summary>
		public event EventHandler OnDeleting;

		/// <summary>
		/// Collection
		/// </summary>
		public TCollection() :
			base() {
		}

		/// <summary>
		/// Collection
		/// </summary>
		/// <param name="aItemType">Type of the collection items</param>
		public TCollection(System.Type aItemType) :
			this() {
			ItemType = aItemType;
		}

		/// <summary>
		/// Collection
		/// </summary>
		/// <param name="aItemType">Type of the collection items</param>
		/// <param name="aCount">Number of items</param>
		public TCollection(System.Type aItemType, int aCount) :
			this(aItemType) {
			// Adds aCount new default instances of aItemType. A count of zero or less adds none.
			while (aCount-- > 0) {
				Add();
			}
		}

		[Browsable(false)]
		public override string Name {
			get {
				return base.Name;
			}
			set {
				base.Name = value;
			}
		}

		/// <summary>
		/// Enumerator
		/// </summary>
		/// <returns>Enumerator object</returns>
		public IEnumerator GetEnumerator() {
			// Enumerates the internal ArrayList, so adding or removing items during a foreach
			// makes the next MoveNext throw.
			return mList.GetEnumerator();
		}

		/// <summary>
		/// Number of items in the collection
		/// </summary>
		[Browsable(false)]
		virtual public int Count {
			get {
				return mList.Count;
			}
		}

		/// <summary>
		/// Item by index
		/// </summary>
		public object this[int aIndex] {
			get {
				return this.GetItem(aIndex);
			}
			set {
				this.SetItem(aIndex, value);
			}
		}

		/// <summary>
		/// Return item
		/// </summary>
		/// <param name="aIndex">Item's index</param>
		protected virtual object GetItem(int aIndex) {
			// The indexer, the lookups and Remove all read through this, so an override here
			// changes all of them.
			return mList[aIndex];
		}

		/// <summary>
		/// Set item
		/// </summary>
		/// <param name="aIndex">Item's index</param>
		protected virtual void SetItem(int aIndex, object aValue) {
			// Replaces the item directly. Unlike Add, there is no type check, no default naming,
			// no Modified flag and no event.
			mList[aIndex] = aValue;
		}

		/// <summary>
		/// Copies collection items to an array
		/// </summary>
		/// <param name="aArray">Target array</param>
		/// <param name="aIndex">Index in target array</param>
		public void CopyTo(System.Array aArray, int aIndex) {
			mList.CopyTo(aArray, aIndex);
		}

		/// <summary>
		/// Copies collection items to an array
		/// </summary>
		/// <param name="aArrayList">Target ArrayList</param>
		/// <param name="aIndex">Index in target array</param>
		public void CopyTo(System.Collections.ArrayList aArrayList, int aIndex) {
			// aIndex is the start index in this collection, not in the target, and the target is
			// cleared first. With 5 items and aIndex 2 the target ends with items 2, 3 and 4. With
			// aIndex at or past Count it ends empty.
			aArrayList.Clear();
			if (this.Count <= aIndex) return;
			for (int i = aIndex; i < this.Count; i++) {
				aArrayList.Add(this[i]);
			}
		}

		/// <summary>
		/// Copies all items to an array and returns it
		/// </summary>
		/// <returns>Array of items</returns>
		public System.Array ToArray() {
			// The element type is ItemType. DoAdd admits only items of exactly that type, so every
			// item fits the array.
			System.Array lArray = System.Array.CreateInstance(this.ItemType, this.Count);
			this.CopyTo(lArray, 0);
			return lArray;
		}

		/// <summary>
		/// Adds all objects from an array to this collection
		/// </summary>
		/// <param name="aArray">Array of objects</param>
		public virtual void AddFrom(System.Array aArray) {
			// Each element goes through Add, so the type check, default naming and OnAddition
			// apply per item. A mismatched element raises after the earlier elements were already
			// added.
			foreach (object lObject in aArray) {
				this.Add(lObject);
			}
		}

		/// <summary>
		/// Copies all objects from another collection to this collection
		/// </summary>
		/// <param name="aCollection">Source collection</param>
		public virtual void AddFrom(TCollection aCollection) {
			for (int i = 0; i < aCollection.Count; i++) {
				this.Add(aCollection[i]);
			}
		}

		#region IList Members

		bool System.Collections.IList.IsFixedSize {
			get {
				return false;
			}
		}

		bool System.Collections.IList.IsReadOnly {
			get {
				return false;
			}
		}

		#endregion

		#region ICollection Members

		bool System.Collections.ICollection.IsSynchronized {
			get {
				return false;
			}
		}

		object System.Collections.ICollection.SyncRoot {
			get {
				return null;
			}
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Add(object) appends, so the new item sits at Count - 1.
		/// </summary>
		int System.Collections.IList.Add(object aObject) {
			this.Add(aObject);
			return this.Count - 1;
		}

		bool System.Collections.IList.Contains(object aObject) {
			return IndexByObject(aObject) >= 0;
		}

		int System.Collections.IList.IndexOf(object aObject) {
			return IndexByObject(aObject);
		}

		/// <summary>
		/// A negative aIndex appends instead of inserting (see DoAdd).
		/// </summary>
		void System.Collections.IList.Insert(int aIndex, object aObject) {
			this.Add(aObject, aIndex);
		}

		void System.Collections.IList.Remove(object aObject) {
			this.Remove(aObject);
		}

		void System.Collections.IList.RemoveAt(int aIndex) {
			this.Remove(aIndex);
		}

		#endregion

		#region ICollection Members

		bool ICollection.IsMixCollection {
			get {
				return GetIsMixCollection();
			}
		}

		object ICollection.Add() {
			return this.Add();
		}

		object ICollection.Add(System.Type aType) {
			return this.AddByType(aType);
		}

		/// <summary>
		/// Indicates, if the collection contains collections of different classes
		/// </summary>
		/// <returns>True, if the collection contains different classes</returns>
		public virtual bool GetIsMixCollection() {
			return false;
		}

		/// <summary>
		/// Creates a new object with this object's class, and Assign()s this object to the 
		/// new one.
		/// </summary>
		/// <param name="aSource">The object to Assign()</param>
		public override void Assign(object aSource) {
			base.Assign(aSource);
			TCollection lSource = aSource as TCollection;
			if (lSource == null) {
				throw new ArgumentException();
			}
			this.ItemType = lSource.ItemType;
			// Existing items are removed first, each firing OnDeleting and DestroyObject. The
			// copies are new instances of each source item's runtime type, so no item reference is
			// shared with the source.
			this.Clear();
			for (int i = 0; i < lSource.Count; i++) {
				object lInstance = LORVEBEX.Reflection.CreateClass(lSource[i].GetType());
				IAssigned lIAssigned = lInstance as IAssigned;
				// Every source item must implement IAssigned. The first one that does not raises,
				// and the copies made before it stay in this collection.
				if (lIAssigned == null) {
					throw new ArgumentException();
				}
				lIAssigned.Assign(lSource[i]);
				this.Add(lInstance);
			}
			this.Modified = lSource.Modified;
		}

		/// <summary>
		/// Add
		/// </summary>
		public virtual object Add() {
			// An index of -1 appends.
			return Add(-1);
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="aIndex"></param>
		public object Add(int aIndex) {
			// Creates a new ItemType instance owned by this collection. Raises if ItemType is
			// unset.
			CheckItemType(ItemType);
			return this.AddByType(this.ItemType, this, aIndex);
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="aInstance"></param>
		public object Add(object aInstance) {
			return Add(aInstance, -1);
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="aInstance"></param>
		public object Add(object aInstance, int aIndex) {
			return this.DoAdd(aInstance, aIndex);
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="aInstance"></param>
		protected void DoAdd(int aIndex, object aInstance) {
			// A negative index appends. Otherwise ArrayList.Insert accepts 0 to Count.
			if (aIndex < 0) {
				mList.Add(aInstance);
			} else {
				mList.Insert(aIndex, aInstance);
			}
			if (mList.Count == mList.Capacity) mList.Capacity *= 2;
		}
		
		/// <summary>
		/// Add
		/// </summary>
		/// <param name="aInstance"></param>
		protected virtual object DoAdd(object aInstance, int aIndex) {
			if (aInstance == null) {
				Tools.RaiseException(this.GetType().FullName, "Unassigned Instance");
			}
			// Steps run in this order: type check, default name, insert, Modified, then
			// OnAddition. Handlers therefore see the item already in the list, with its name set.
			CheckItemType(aInstance.GetType());
			if (Tools.InheritsFrom(aInstance, typeof (TObject))) SetDefaultItemName(aInstance);
			DoAdd(aIndex, aInstance);
			Modified = true;
			ItemAddition(aInstance);
			return aInstance;
		}

		/// <summary>
		/// Set capacity
		/// </summary>
		/// <param name="aCapacity">New capacity</param>
		public virtual void SetCapacity(int aCapacity) {
			// Requests at or below Count are ignored, so no item is dropped.
			if (aCapacity > mList.Count) mList.Capacity = aCapacity;
		}

		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aType">Object class</param>
		public object AddByType(System.Type aType) {
			return AddByType(aType, -1);
		}
		
		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aType">Object class</param>
		public object AddByType(System.Type aType, int aIndex) {
			return AddByType(aType, this, aIndex);
		}
		
		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aType">Object class</param>
		public object AddByType(System.Type aType, object Owner) {
			return this.AddByType(aType, Owner, -1);
		}

		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aType">Object class</param>
		public object AddByType(System.Type aType, object aOwner, int aIndex) {
			// The type is checked before creation, so a wrong type raises before any instance
			// exists.
			this.CheckItemType(aType);
			object lInstance = Reflection.CreateInstance(aType, aOwner);
			return this.Add(lInstance, aIndex);
		}
		
		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aTypeName">Object class name</param>
		public object AddByType(string aTypeName) {
			return AddByType(aTypeName, -1);
		}
		
		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aTypeName">Object class name</param>
		public object AddByType(string aTypeName, int aIndex) {
			return AddByType(aTypeName, this, aIndex);
		}
		
		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aTypeName">Object class name</param>
		public object AddByType(string aTypeName, object aOwner) {
			return this.AddByType(aTypeName, aOwner, -1);
		}

		/// <summary>
		/// Add object by it's type
		/// </summary>
		/// <param name="aTypeName">Object class name</param>
		public object AddByType(string aTypeName, object aOwner, int aIndex) {
			return this.AddByType(LORVEBEX.Reflection.FindType(aTypeName), aOwner, aIndex);
		}
		
		/// <summary>
		/// Removes all items from collection
		/// </summary>
		public virtual void Clear() {
			// Clearing an empty collection leaves Modified unchanged.
			if (this.Count > 0) this.Modified = true;
			while (this.Count > 0) {
				// Removing from the end keeps the remaining indexes valid. Each item still fires
				// OnDeleting and DestroyObject.
				this.Remove(this.Count - 1);
			}
		}

		/// <summary>
		/// Called on remove, to allow custom destroying methods
		/// </summary>
		/// <param name="aInstance">Instance to destroy</param>
		public virtual void DestroyObject(object aInstance) {
		}

		/// <summary>
		/// Removes an object from the internal list by it's index.
		/// </summary>
		/// <param name="aIndex">Index of the object to remove</param>
		/// <param name="aInstance">The object to remove</param>
		public virtual void DoRemove(int aIndex, object aInstance) {
			mList.RemoveAt(aIndex);
		}
		
		/// <summary>
		/// Removes an object from this collection by it's index.
		/// </summary>
		/// <param name="aIndex">Index of the object to remove</param>
		/// <returns>True, if the object was succesfully removed</returns>
		public virtual bool Remove(int aIndex) {
			// The -1 from a failed IndexByObject returns false. An index at or past Count raises
			// from the list.
			if (aIndex < 0) return false;
			object lInstance = this[aIndex];
			// OnDeleting handlers run while the item is still in the list. DestroyObject runs
			// after it has left.
			ItemDeleting(lInstance);
			DoRemove(aIndex, lInstance);
			Modified = true;
			DestroyObject(lInstance);
			return true;
		}

		/// <summary>
		/// Removes an object from this collection
		/// </summary>
		/// <param name="aInstance">Object to remove from this collection</param>
		/// <returns>True, if the object was succesfully removed</returns>
		public virtual bool Remove(object aInstance) {
			return this.Remove(this.IndexByObject(aInstance));
		}

		/// <summary>
		/// Moves an object from this collection to another position
		/// </summary>
		/// <param name="aIndex">Current position of the object</param>
		/// <param name="aNewIndex">New position of the object</param>
		/// <returns>True, if the object was successfully moved</returns>
		public virtual bool Move(int aIndex, int aNewIndex) {
			// Unlike Add and Remove, this fires no events and calls no naming or DestroyObject, and
			// the item only changes place in the internal list, so a keyed subclass keeps its key.
			// aNewIndex is a position in the list after removal: moving index 0 to 2 in [a,b,c,d]
			// gives [b,c,a,d].
			if (aIndex < 0) return false;
			object lInstance = this[aIndex];
			mList.RemoveAt(aIndex);
			DoAdd(aNewIndex, lInstance);
			Modified = true;
			return true;
		}

		/// <summary>
		/// Called after an item was added to the collection
		/// </summary>
		/// <param name="aInstance">The item that was added</param>
		public virtual void ItemAddition(object aInstance) {
			if (OnAddition != null) {
				// The sender is the added item itself, and the event args are null.
				OnAddition(aInstance, null);
			}
		}

		/// <summary>
		/// Called before an item is delited from the collection
		/// </summary>
		/// <param name="aInstance">The item that is going to be deleted</param>
		public virtual void ItemDeleting(object aInstance) {
			if (OnDeleting != null) {
				// The sender is the item about to be removed, and the event args are null.
				OnDeleting(aInstance, null);
			}
		}

		/// <summary>
		/// Find item index by ID.
		/// </summary>
		/// <param name="aID">Item ID</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByID(Guid aID, int aFromIndex) {
			// Items that do not implement IIdentifiable are skipped. aFromIndex lets a caller
			// resume searching after a match.
			for (int i = aFromIndex; i < this.Count; i++) {
				IIdentifiable lIIdentifiable = this[i] as IIdentifiable;
				if (lIIdentifiable != null) {
					if (lIIdentifiable.ID == aID) return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Find item index by ID.
		/// </summary>
		/// <param name="aID">Item ID</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByID(Guid aID) {
			return IndexByID(aID, 0);
		}

		/// <summary>
		/// Find item index by name.
		/// </summary>
		/// <param name="aName">Item name</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByName(string aName, int aFromIndex) {
			if (aName == null) return -1;
			for (int i = aFromIndex; i < Count; i++) {
				// The comparison is case-sensitive and ordinal. Items without INamed match their
				// placeholder name "Item #n".
				if (aName.Equals(GetItemName(i))) return i;
			}
			return -1;
		}

		/// <summary>
		/// Find item index by name.
		/// </summary>
		/// <param name="aName">Item name</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByName(string aName) {
			return IndexByName(aName, 0);
		}

		/// <summary>
		/// Find item index by object.
		/// </summary>
		/// <param name="aInstance">Item object</param>
		/// <returns>Item index, zero-based. -1 if no items was found</returns>
		public virtual int IndexByObject(object aInstance, int aFromIndex) {
			if (aInstance == null) return -1;
			for (int i = aFromIndex; i < Count; i++) {
				// Uses aInstance's Equals, which is reference equality unless its type overrides
				// it.
				if (aInstance.Equals(this[i])) return i;
			}
			return -1;
		}

		/// <summary>
		/// Find item index by object.
		/// </summary>
		/// <param name="aInstance">Item object</param>
		/// <returns>Item index, zero-based. -1 if no items was found</returns>
		public virtual int IndexByObject(object aInstance) {
			return IndexByObject(aInstance, 0);
		}

		/// <summary>
		/// Find item index by it's class.
		/// </summary>
		/// <param name="aClass">Class of searched item</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByClass(System.Type aClass, int aFromIndex) {
			for (int i = aFromIndex; i < Count; i++) {
				object lInstance = this[i];
				if (lInstance != null) {
					// For an interface, any item implementing it matches. For a class, only the
					// exact type matches, not subclasses.
					if (lInstance.GetType().IsClass && aClass.IsInterface) { // Interface support
						if (aClass.IsAssignableFrom(lInstance.GetType())) return i;
					} else
                  if (lInstance.GetType().Equals(aClass)) return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Find item index by it's class.
		/// </summary>
		/// <param name="aClass">Class of searched item</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByClass(System.Type aClass) {
			return IndexByClass(aClass, 0);
		}

		/// <summary>
		/// Find item index by it's class name.
		/// </summary>
		/// <param name="aClassName">Class name of searched item</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByClassName(string aClassName, int aFromIndex) {
			for (int i = aFromIndex; i < Count; i++) {
				object lInstance = this[i];
				if (lInstance != null) {
					// Compares the namespace-qualified FullName, so a short class name finds
					// nothing.
					if (lInstance.GetType().FullName.Equals(aClassName)) return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Find object by ID.
		/// </summary>
		/// <param name="aID">Object ID</param>
		/// <returns>Object reference. Returns nil if no object was found</returns>
		public virtual object ObjectByID(Guid aID) {
			return this.ObjectByIndex(this.IndexByID(aID));
		}

		/// <summary>
		/// Find object by name.
		/// </summary>
		/// <param name="aName">Object name</param>
		/// <returns>Object reference. Returns nil if no object was found</returns>
		public virtual object ObjectByName(string aName) {
			return this.ObjectByIndex(this.IndexByName(aName));
		}

		/// <summary>
		/// Find item index by class name.
		/// </summary>
		/// <param name="aClassName">Class name of searched item</param>
		/// <returns>Item index, zero-based. -1 if no item was found</returns>
		public virtual int IndexByClassName(string aClassName) {
			return this.IndexByClassName(aClassName, 0);
		}
		
		/// <summary>
		/// Find object by it's class.
		/// </summary>
		/// <param name="aClass">Class of searched object</param>
		/// <returns>Object reference. Returns nil if no object was found</returns>
		public virtual object ObjectByClass(System.Type aClass) {
			return this.ObjectByIndex(this.IndexByClass(aClass));
		}

		/// <summary>
		/// Find object by it's class name.
		/// </summary>
		/// <param name="aClassName">Class name of searched object</param>
		/// <returns>Object reference. Returns nil if no object was found</returns>
		public virtual object ObjectByClassName(string aClassName) {
			return this.ObjectByIndex(this.IndexByClassName(aClassName));
		}

		/// <summary>
		/// Find object by it's index.
		/// </summary>
		/// <param name="aIndex">The index</param>
		/// <returns>Object reference. Returns nil if the index is out of bounds</returns>
		public virtual object ObjectByIndex(int aIndex) {
			// Out-of-range indexes, including the -1 of a failed lookup, yield null.
			if (Tools.Between(aIndex, 0, Count - 1)) return this[aIndex];
			return null;
		}
		#endregion

		#region Name Operations

		/// <summary>
		/// Returns the name of an item by it's index
		/// </summary>
		/// <param name="aIndex">Item's index</param>
		/// <returns></returns>
		protected virtual string GetItemName(int aIndex) {
			INamed lINamed = this[aIndex] as INamed;
			if (lINamed != null) {
				return lINamed.Name;
			} else {
				// Placeholder name for items without INamed. IndexByName compares against it as
				// well.
				return "Item #" + aIndex.ToString();
			}
		}
		
		/// <summary>
		/// Generating a new unique item name
		/// </summary>
		/// <param name="aNamePrefix">Optional name prefix</param>
		/// <returns>Unique name</returns>
		public string GetNewItemName(string aNamePrefix) {
			// Picks the first free suffix starting at 1, not the highest plus one. With Item2
			// present and Item1 absent it returns Item1. With Model1 and Model2 present and prefix
			// Model, it returns Model3.
			string lNamePrefix = String.IsNullOrEmpty(aNamePrefix) ? "Item" : aNamePrefix;
			int lCounter = 0;
			do {
				lCounter++; 
			} while (this.IndexByName(lNamePrefix + lCounter.ToString()) >= 0);
			return lNamePrefix + lCounter.ToString();
		}

		/// <summary>
		/// Sets object's name to a default name
		/// </summary>
		/// <param name="aInstance">Instance to set it's name</param>
		protected virtual void SetDefaultItemName(object aInstance) {
			// Only unnamed TObject items get a name. An existing name is kept, even one that
			// duplicates another item's.
			if (!Tools.InheritsFrom(aInstance, typeof(TObject))) return;
			if (!String.IsNullOrEmpty(((TObject)aInstance).Name)) return;
			// ClassAlias is the prefix, falling back to the type name. A TCustomModel subclass
			// therefore gets Model1, Model2 and so on.
			string lName = ((TObject) aInstance).ClassAlias;
			if (String.IsNullOrEmpty(lName)) lName = aInstance.GetType().Name;
			((TObject) aInstance).Name = GetNewItemName(lName);
		}
		#endregion

		/// <summary>
		/// Checks if the items are of a correct class
		/// </summary>
		/// <param name="aType">Class to check</param>
		protected virtual void CheckItemType(System.Type aType) {
			if (aType == null) Tools.RaiseException("TVxCollection.CheckItemClass: Invalid type: [nil]");
			// Exact type comparison, so a subclass of ItemType is rejected.
			if (aType != this.ItemType) Tools.RaiseException("TVxCollection.CheckItemClass: Invalid type: [" + aType.FullName + "]");
		}

		/// <summary>
		/// Returns items of specific type from this collection
		/// </summary>
		/// <param name="aType">Type of the items</param>
		/// <returns>Array of found objects</returns>
		public object[] GetObjectsByType(System.Type aType) {
			ArrayList lArrayList = new ArrayList();
			for (int i = 0; i < this.Count; i++) {
				if (LORVEBEX.Tools.InheritsFrom(this[i], aType)) lArrayList.Add(this[i]);
			}			
			object[] lArray = new object[lArrayList.Count];
			lArrayList.CopyTo(lArray);
			return lArray;
		}

		/// <summary>
		/// Returns items of specific type from this collection
		/// </summary>
		/// <param name="aSupportiveTypeID">Supportive type</param>
		/// <returns>Array of found objects</returns>
		public object[] GetObjectsBySupportiveType(Guid aSupportiveTypeID) {
			ArrayList lArrayList = new ArrayList();
			for (int i = 0; i < this.Count; i++) {
				if (Tools.IsSupportive(this[i], aSupportiveTypeID, true)) lArrayList.Add(this[i]);
			}			
			object[] lArray = new object[lArrayList.Count];
			lArrayList.CopyTo(lArray);
			return lArray;
		}
	}
}
