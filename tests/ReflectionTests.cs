/*
 * Checks creating objects and reading or writing their properties by name through Reflection and
 * TypInfo. The test type is a serializable TObject subclass with an int property, an enum property
 * and a TParameters property.
 */
using System;
using LORVEBEX.Classes;
using Xunit;

namespace LORVEBEX.Tests
{
	public enum EColour { Red, Green, Blue }

	[Serializable]
	public class TPerson : TObject
	{
		public int Age { get; set; }
		public EColour Colour { get; set; }
		/// <summary>
		/// This property is get-only, so SetValueProp on it is expected to return false.
		/// </summary>
		public TParameters Notes { get; } = new TParameters();
	}

	public class ReflectionTests
	{
		[Fact]
		public void ReflectionAndTypInfoWorkByName()
		{
			var lPerson = (TPerson)Reflection.CreateClass(Reflection.FindType("LORVEBEX.Tests.TPerson"));
			lPerson.Name = "Ann";
			lPerson.Notes.AddParameter("a", "1");
			// SaveProperties produces a saved form of the person and CreateInstance builds a new
			// object from it, so the name and the notes must survive the round trip.
			var lCopy = (TPerson)Reflection.CreateInstance(Reflection.SaveProperties(lPerson));
			Assert.True(lCopy.Name == "Ann" && lCopy.Notes.Export() == "a:1");

			Assert.True(TypInfo.SetValueProp(lPerson, "Age", "44") && TypInfo.SetValueProp(lPerson, "Colour", "Blue"));
			Assert.Equal("44", TypInfo.GetValueProp(lPerson, "Age", true));
			// Blue is index 2 of Red, Green, Blue.
			Assert.Equal(2, TypInfo.GetEnumValueIndex(typeof(EColour), lPerson.Colour));
			Assert.Equal(EColour.Green, TypInfo.GetEnumValueByIndex(typeof(EColour), 1));
			Assert.Equal(new[] { "Red", "Green", "Blue" }, TypInfo.GetAllEnumItems(typeof(EColour)));
			object lValue = null;
			Assert.True(TypInfo.ConvertValue(typeof(EColour), "Green", ref lValue) && (EColour)lValue == EColour.Green);
		}

		[Fact]
		public void ValuesOfThePropertysOwnTypeAreTakenAsTheyAre()
		{
			var lPerson = new TPerson();
			// Values that already have the property's type are expected to be stored as given,
			// without going through text.
			Assert.True(TypInfo.SetValueProp(lPerson, "Age", 45) && TypInfo.SetValueProp(lPerson, "Colour", EColour.Blue));
			Assert.True(lPerson.Age == 45 && lPerson.Colour == EColour.Blue);
			object lValue = null;
			Assert.True(TypInfo.ConvertValue(typeof(int), 7, ref lValue) && (int)lValue == 7);
			Assert.False(TypInfo.SetValueProp(lPerson, "Notes", "x") || TypInfo.SetValueProp(lPerson, "Missing", "1"));
			lPerson.Name = "Ann";
			// Null is accepted for the string property but refused for the int property.
			Assert.True(TypInfo.SetValueProp(lPerson, "Name", null) && lPerson.Name == null);
			Assert.False(TypInfo.SetValueProp(lPerson, "Age", null));
		}
	}
}
