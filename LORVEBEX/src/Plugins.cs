/*
 * Manages plugin assemblies that are identified by file path. TPluginLibrary holds a path in Name,
 * loads the assembly the first time Assembly is read, and caches the public classes marked with
 * ExportableAttribute. TPluginLibraries is the list of such libraries and finds them by path. It
 * also loads assembly files through Reflection.LoadAssemblyFromFile, and it scans a plugin folder
 * whose subfolders each hold a dll named after the subfolder. Loading a file also registers it in
 * Global.Libraries, which Reflection consults before loading again.
 */
namespace LORVEBEX
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using LORVEBEX.Classes;
	using LORVEBEX.Types;

	public static class Plugins
	{
		public class TPluginLibrary : TObject
		{
			#region Fields

			/// <summary>
			/// Lazy caches tied to the current Name. The Name setter clears both.
			/// </summary>
			private Assembly mAssembly = null;
			private TTypes mExportableTypes = null;

			#endregion

			#region Properties

			/// <summary>
			/// Name is the assembly's file path. A different value drops both caches, so the next
			/// read of Assembly or ExportableTypes works from the new path.
			/// </summary>
			[Stored]
			public override string Name
			{
				get
				{
					return base.Name;
				}
				set
				{
					if (base.Name != value)
					{
						base.Name = value;
						mAssembly = null;
						mExportableTypes = null;
					}
				}
			}

			[Browsable(false)]
			public Assembly Assembly
			{
				get
				{
					if (mAssembly != null)
						return mAssembly; // exit here
					// An empty Name yields null and caches nothing, so every later read checks
					// again.
					if (string.IsNullOrEmpty(this.Name))
						return null;
					// A library kept in Global.Libraries loads its file here: the loader would find it there by name and ask it again.
					if (Global.Libraries.IndexByObject(this) >= 0)
					{
						mAssembly = Assembly.LoadFrom(this.Name);
						// References are resolved next to the loaded file, or by assembly name
						// when no such file exists.
						Reflection.LoadReferencedAssemblies(mAssembly, null);
					}
					else
						mAssembly = Reflection.LoadAssemblyFromFile(this.Name, true, null);
					return mAssembly;
				}
			}

			/// <summary>
			/// Like the info properties that follow, this gives an empty string rather than failing
			/// when Assembly is null.
			/// </summary>
			public string AssemblyName
			{
				get
				{
					if (this.Assembly == null)
						return string.Empty;
					return this.Assembly.GetName().Name;
				}
			}

			public string Location
			{
				get
				{
					if (this.Assembly == null)
						return string.Empty;
					return this.Assembly.Location;
				}
			}

			public string Version
			{
				get
				{
					if (this.Assembly == null)
						return string.Empty;
					return this.Assembly.GetName().Version.ToString();
				}
			}

			public string VersionCompatibility
			{
				get
				{
					if (this.Assembly == null)
						return string.Empty;
					return this.Assembly.GetName().VersionCompatibility.ToString();
				}
			}

			public string CultureInfo
			{
				get
				{
					if (this.Assembly == null)
						return string.Empty;
					return this.Assembly.GetName().CultureInfo.ToString();
				}
			}

			[Browsable(false)]
			public TTypes ExportableTypes
			{
				get
				{
					if (this.Assembly == null)
						return null;
					// Built once per loaded assembly. It keeps only public classes, and IsDefined
					// with true also counts an ExportableAttribute that is inherited from a base
					// class.
					if (this.mExportableTypes == null)
					{
						this.mExportableTypes = new TTypes();
						foreach (Type _ClassType in this.Assembly.GetTypes())
							if (_ClassType.IsClass && _ClassType.IsPublic && _ClassType.IsDefined(typeof(LORVEBEX.ExportableAttribute), true))
								this.mExportableTypes.Add(_ClassType);
					}
					return this.mExportableTypes;
				}
			}

			#endregion

			#region Constructors

			public TPluginLibrary()
				: base()
			{
			}

			public TPluginLibrary(string aLocation)
				: this()
			{
				this.Name = aLocation;
			}

			/// <summary>
			/// this(aAssembly.Location) sets Name, which clears the caches. The given assembly is
			/// then stored, so the getter never loads the file again.
			/// </summary>
			public TPluginLibrary(Assembly aAssembly)
				: this(aAssembly.Location)
			{
				this.mAssembly = aAssembly;
			}

			#endregion

			#region Methods

			/// <summary>
			/// Keeps the order of ExportableTypes and returns an empty array when nothing matches.
			/// Needs Assembly to be non-null, because ExportableTypes is null otherwise.
			/// </summary>
			public Type[] GetSupportiveTypes(Guid aSupportiveTypeID)
			{
				ArrayList _ArrayList = new ArrayList();
				for (int i = 0; i < this.ExportableTypes.Count; i++)
					if (Tools.IsSupportive(this.ExportableTypes[i], aSupportiveTypeID, true))
						_ArrayList.Add(this.ExportableTypes[i]);
				Type[] _Result = new Type[_ArrayList.Count];
				_ArrayList.CopyTo(_Result);
				return _Result;
			}

			public Type[] GetSupportiveTypes(string aSupportiveTypeID)
			{
				// new Guid(string) throws FormatException for text that is not a GUID.
				return this.GetSupportiveTypes(new Guid(aSupportiveTypeID));
			}

			#endregion
		}

		public class TPluginLibraries : TCollection
		{
			public new TPluginLibrary this[int aIndex]
			{
				get
				{
					return base[aIndex] as TPluginLibrary;
				}
				set
				{
					base[aIndex] = value;
				}
			}

			public TPluginLibraries()
				: base(typeof(TPluginLibrary))
			{
			}

			public TPluginLibrary Add(Assembly aAssembly)
			{
				// The library's Name becomes the assembly's Location, which is the key that
				// AssemblyByName searches by.
				return base.Add(new TPluginLibrary(aAssembly)) as TPluginLibrary;
			}

			/// <summary>
			/// Matches aName against each library's Name, which is a file path. Reading Assembly on
			/// a match may load the file.
			/// </summary>
			public Assembly AssemblyByName(string aName)
			{
				TPluginLibrary _PluginLibrary = this.ObjectByName(aName) as TPluginLibrary;
				if (_PluginLibrary == null)
					return null;
				return _PluginLibrary.Assembly;
			}

			/// <summary>
			/// Returns an assembly already held under this path, returns null when no file exists
			/// there, and otherwise loads the file with its references. That load also adds it to
			/// Global.Libraries.
			/// </summary>
			public Assembly ForceAssembly(string aName, string aRootPath)
			{
				Assembly _Assembly = this.AssemblyByName(aName);
				if (_Assembly != null)
					return _Assembly; // exit here
				if (!File.Exists(aName))
					return null; // exit here
				_Assembly = Reflection.LoadAssemblyFromFile(aName, true, aRootPath);
				return _Assembly;
			}

			public void LoadPluginLibraries()
			{
				for (int i = 0; i < this.Count; i++)
				{
					// Reading Assembly forces each library to load. The value itself is discarded.
					Assembly _Assembly = this[i].Assembly;
				}
			}

			public void LoadPluginLibraries(string aDirectory, string aRootPath)
			{
				// A missing folder is not an error. Nothing is loaded.
				if (!Directory.Exists(aDirectory))
					return;
				string[] _Directories = Directory.GetDirectories(aDirectory);
				for (int i = 0; i < _Directories.Length; i++)
				{
					// The candidate name is the subfolder's own name, taken by cutting the
					// aDirectory prefix off its path. For aDirectory "C:\Plugins" and the
					// subfolder "C:\Plugins\Foo", the cut leaves "\Foo", which is appended to
					// Files.ForceDirectoryName of the subfolder, followed by ".dll".
					string _FullName = Files.ForceDirectoryName(_Directories[i]) + _Directories[i].Remove(0, aDirectory.Length) + ".dll";
					if (File.Exists(_FullName))
					{
						// The file loader may have added the assembly to this collection already (Global.Libraries).
						Assembly _Assembly = this.ForceAssembly(_FullName, aRootPath);
						// File.Exists was checked just above, so ForceAssembly returns an
						// assembly. The lookup by Location keeps a library from being added twice.
						if (this.AssemblyByName(_Assembly.Location) == null)
							this.Add(_Assembly);
					}
				}
			}
		}
	}
}
