/*
 * Declares two attributes. Stored marks properties. Exportable tags a class with an ID, a name, a
 * group and related IDs, all given as strings in attribute syntax and parsed into Guids.
 */
using System;

namespace LORVEBEX
{
	#region StoredAttribute

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class StoredAttribute : Attribute {}

	#endregion

	#region ExportableAttribute

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	[Serializable]
	public sealed class ExportableAttribute: Attribute
	{
		private Guid mID = Guid.Empty;
		public Guid ID
		{
			get { return mID; }
		}
		private string mName = string.Empty;
		public string Name
		{
			get { return mName; }
		}
		private Guid mGroupID = Guid.Empty;
		public Guid GroupID
		{
			get { return mGroupID; }
		}
		private string mGroupName = string.Empty;
		public string GroupName
		{
			get { return mGroupName; }
		}
		private string mDescription = string.Empty;
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}
		/// <summary>
		/// Defaults to an empty array rather than null for attributes built with the parameterless
		/// constructor.
		/// </summary>
		private Guid[] mSupportive = new Guid[0];
		public Guid[] Supportive
		{
			get { return mSupportive; }
		}

		public ExportableAttribute()
		{
		}

		/// <summary>
		/// Each ID string is parsed with new Guid(string), so a malformed or null string throws
		/// when the attribute is constructed.
		/// </summary>
		public ExportableAttribute(string aID, string aName, string aGroupID, string aGroupName, string aDescription, string[] aSupportive)
		{
			mID = new Guid(aID);
			mName = aName;
			mGroupID = new Guid(aGroupID);
			mGroupName = aGroupName;
			mDescription = aDescription;
			mSupportive = new Guid[aSupportive.Length];
			for (int vIndex = 0; vIndex < aSupportive.Length; vIndex++)
			{
				mSupportive[vIndex] = new Guid(aSupportive[vIndex]);
			}
		}
	}

	#endregion
}
