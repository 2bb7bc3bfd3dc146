/*
 * A collection whose item type check admits the collection's ItemType or any type that
 * Tools.InheritsFrom reports as inheriting from it, and which reports itself as a mix collection.
 */
namespace LORVEBEX.Classes
{
	using System;

	[Serializable]
	public class TMixCollection : TCollection
	{
		public TMixCollection()
		{
		}

		public TMixCollection(Type aItemType) : base(aItemType)
		{
		}

		public override bool GetIsMixCollection()
		{
			return true;
		}

		/// <summary>
		/// A null type or a type outside ItemType's inheritance line is rejected through
		/// Tools.RaiseException.
		/// </summary>
		protected override void CheckItemType(Type aType) // override
		{
			if (aType == null)
				Tools.RaiseException("TVxCollection.CheckItemType: Invalid type: [nil]");
			if (!Tools.InheritsFrom(aType, this.ItemType))
				Tools.RaiseException("TVxCollection.CheckItemType: Invalid type: [" + aType.FullName + "]");
		}
	}
}
