/*
 * Exercises the collection classes. The test adds, moves, removes and finds parameters by name,
 * class and ID, and round-trips the "name:value#..." export text. It then checks keyed and sorted
 * collections, whose key is the parameter's Value, and a mixed collection that holds items of
 * different classes. Last, it checks links that an owner's notification resolves, property bag
 * cloning, and that Assign does not set Modified.
 */
using System;
using LORVEBEX.Classes;
using Xunit;

namespace LORVEBEX.Tests
{
	/// <summary>
	/// Keys each TParameter by its Value, so GetItemByKey finds items by that text.
	/// </summary>
	public class TValueKeyed : THashedCollection
	{
		public TValueKeyed() : base(typeof(TParameter)) {}
		public override object GetItemKey(object aInstance) { return ((TParameter)aInstance).Value; }
	}

	public class TValueSorted : TSortedCollection
	{
		public TValueSorted() : base(typeof(TParameter)) {}
		public override object GetItemKey(object aInstance) { return ((TParameter)aInstance).Value; }
	}

	/// <summary>
	/// Acts as the owner of a TLinks list: when notified, it sets the sending link's Linked to
	/// Target, and that is how the test's link gets resolved.
	/// </summary>
	public class TLinkOwner : TObject, INotifiable
	{
		public object Target;
		public void Notify(Guid aActionID, object aSender, EventArgs aEventArgs) { ((TLink)aSender).Linked = Target; }
	}

	public class CollectionsTests
	{
		[Fact]
		public void CollectionsAddRemoveMoveAndFindTheirItems()
		{
			var lList = new TParameters();
			TParameter lA = lList.AddParameter("a", "1"), lB = lList.AddParameter("b", "2"), lC = lList.AddParameter("c", "3");
			// Add with no arguments names the new item after its class plus a number, and it goes
			// at index 3, after a, b and c.
			Assert.Equal("TParameter1", ((TParameter)lList.Add()).Name);
			// Moving a from index 0 to index 2 gives the order b, c, a, TParameter1.
			Assert.True(lList.Move(0, 2));
			Assert.Equal(2, lList.IndexByName("a"));
			Assert.Same(lB, lList.ObjectByClass(typeof(TParameter)));
			// The search starts at index 3, so it skips b, c and a and finds TParameter1.
			Assert.Equal(3, lList.IndexByClassName("LORVEBEX.Classes.TParameter", 3));
			lA.ID = Guid.NewGuid();
			Assert.Same(lA, lList.ObjectByID(lA.ID));
			// After c is removed the order is b, a, TParameter1, so Remove(2) takes out
			// TParameter1 and leaves "b:2#a:1".
			Assert.True(lList.Remove(lC) && lList.Remove(2));
			Assert.Null(lList.ObjectByName("c"));
			Assert.Equal("b:2#a:1", lList.Export());
			// Import replaces the contents: the later export holds x and y but no longer holds b
			// or a.
			lList.Import("x:9#y:8");
			Assert.Equal("8", lList.GetValueAsString("y"));
			Assert.Equal("-", lList.GetValueByNameOrDefault("z", "-"));
			// SetValueByName adds a parameter n when none exists and appends it at the end, and
			// the int 5 reads back as "5".
			lList.SetValueByName("n", 5);
			Assert.Equal("x:9#y:8#n:5", lList.Export());
			Assert.Equal("5", lList.GetValueAsString("n"));

			var lCopy = new TParameter();
			lCopy.Assign(lA);
			// Assign copies the name but not the ID, so the copy keeps Guid.Empty.
			Assert.True(lCopy.Name == "a" && lCopy.ID == Guid.Empty);

			var lKeyed = new TValueKeyed();
			lKeyed.Add(new TParameter { Value = "k2" });
			lKeyed.Add(new TParameter { Value = "k1" });
			// k1 was added second, so it sits at index 1.
			Assert.Same(lKeyed[1], lKeyed.GetItemByKey("k1"));
			Assert.True(lKeyed.Move(0, 1));
			Assert.Same(lKeyed[1], lKeyed.GetItemByKey("k2"));
			// Key lookups follow moved items, and this second move puts k2 back at 0 and k1 back
			// at 1, so Remove(1) drops k1.
			Assert.True(lKeyed.Move(0, 1));
			lKeyed.Remove(1);
			Assert.Null(lKeyed.GetItemByKey("k1"));
			var lSorted = new TValueSorted();
			lSorted.Add(new TParameter { Value = "k2" });
			lSorted.Add(new TParameter { Value = "k1" });
			// k1 was added last, but it comes first in the key-ordered SortedList.
			Assert.Same(lSorted[1], lSorted.SortedList.GetByIndex(0));

			var lMix = new TMixCollection(typeof(TObject));
			lMix.Add(new TObject());
			lMix.Add(new TParameters());
			Assert.True(((ICollection)lMix).IsMixCollection);
			// A plain TCollection whose item type is TObject refuses a TParameter with an
			// Exception, while a TMixCollection accepted a TParameters.
			Assert.Throws<Exception>(() => new TCollection(typeof(TObject)).Add(new TParameter()));

			// The owner's Target is lA, so giving the link lA's ID leads it to report lA's name.
			var lLinks = new TLinks { Owner = new TLinkOwner { Target = lA } };
			var lLink = (TLink)lLinks.Add();
			lLink.ID = lA.ID;
			Assert.Equal("a", lLink.LinkedName);

			var lBag = new TPropertyBag { Owner = lList };
			Assert.Same(lList, ((TPropertyBag)lBag.Clone()).Owner);

			// Modified is cleared first so the assert shows that Assign leaves the copy
			// unmodified.
			lList.Modified = false;
			var lListCopy = new TParameters();
			lListCopy.Assign(lList);
			Assert.False(lListCopy.Modified);
		}

		[Fact]
		public void FindByInterfaceAndAddByTypeThroughICollection()
		{
			var lMix = new TMixCollection(typeof(TObject));
			lMix.Add(new TObject());
			lMix.Add(new TParameters());
			// Only the TParameters at index 1 implements ICollection, and nothing in the list is
			// an IPropertyBag.
			Assert.Equal(1, lMix.IndexByClass(typeof(ICollection)));
			Assert.Null(lMix.ObjectByClass(typeof(IPropertyBag)));

			// Adding by type through the interface creates the item, sets its Owner to the
			// collection, and raises the count from two to three.
			object lItem = ((ICollection)lMix).Add(typeof(TParameter));
			Assert.IsType<TParameter>(lItem);
			Assert.Same(lMix, ((TParameter)lItem).Owner);
			Assert.Equal(3, lMix.Count);
		}
	}
}
