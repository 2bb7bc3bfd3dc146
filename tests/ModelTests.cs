/*
 * Tests a minimal TCustomModel subclass: the modified flag and its event, link resolution through
 * the model's FindModelItem, and the switch out of the loading state when a project arrives.
 */
using System;
using LORVEBEX.Classes;
using Xunit;

namespace LORVEBEX.Tests
{
	public class ModelTests
	{
		class TTestModel : TCustomModel
		{
			public TLinks Links = new TLinks();
			public TObject Item = new TObject { ID = Guid.NewGuid(), Name = "item" };

			/// <summary>
			/// Links get this model as their owner so that a link can look up its target through
			/// FindModelItem.
			/// </summary>
			public TTestModel() { Links.Owner = this; }
			public override void Execute(object aSender, EventArgs aEventArgs) { }
			public override object FindModelItem(Guid aID) { return aID == Item.ID ? Item : null; }
		}

		[Fact]
		public void ModifiedFlagAndLinksResolvedThroughFindModelItem()
		{
			TTestModel lModel = new TTestModel();
			int lFired = 0;
			lModel.OnModified += (aSender, aArgs) => lFired++;
			lModel.Baggage = "b";
			lModel.Baggage = "b";
			Assert.True(lModel.Modified);
			lModel.Modified = false;
			lModel.Notify(NotifyEvents.ChildWasModifiedNID, null, EventArgs.Empty);
			Assert.True(lModel.Modified);
			Assert.Equal(2, lFired);

			TLink lLink = (TLink)lModel.Links.Add();
			lLink.ID = lModel.Item.ID;
			Assert.Same(lModel.Item, lLink.Linked);
			Assert.Equal("item", lLink.LinkedName);
			TLink lMissing = (TLink)lModel.Links.Add();
			lMissing.ID = Guid.NewGuid();
			// A link whose ID matches no item gets null from FindModelItem, so Linked is null
			// rather than an exception.
			Assert.Null(lMissing.Linked);

			// A new model is expected to stay in the loading state until ProjectLoaded hands it a
			// project.
			Assert.True(lModel.Loading);
			TProject lProject = new TProject();
			lModel.ProjectLoaded(this, lProject, EventArgs.Empty);
			Assert.False(lModel.Loading);
			Assert.Same(lProject, lModel.Project);
		}
	}
}
