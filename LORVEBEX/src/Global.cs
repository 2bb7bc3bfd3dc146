/*
 * Process-wide settings and shared services, held as static members that are created on first read
 * and kept for the life of the process. The solution, product and project names must be set before
 * the matching registry members are first read, because the key names are built from them and then
 * cached. Registry keys sit under HKEY_CURRENT_USER beneath the trade-mark prefix. The dialogs,
 * image lists and templatter are single instances reused by every caller. Reading Libraries also
 * hooks assembly resolution, so assemblies held in that collection can be found by full name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using LORVEBEX.Types;
using static LORVEBEX.Plugins;
using LORVEBEX.Templatters;
using LORVEBEX.Classes;

namespace LORVEBEX
{
  public static class Global
  {
    private const string mAuthorName = "John Sample";
    private const string mWWW = "author.example";
    private const string mWWWLink = "http://" + mWWW;
    private const string mMailto = "author@mail.example";
    private const string mMailtoLink = "mailto:" + mMailto;
    private const string mTradeMarkPrefix = "A4";
    public static string AuthorName {get {return mAuthorName;}}
    public static string WWW {get {return mWWW;}}
    public static string WWWLink {get {return mWWWLink;}}
    public static string Mailto {get {return mMailto;}}
    public static string MailtoLink {get {return mMailtoLink;}}
    public static string TradeMarkPrefix {get {return mTradeMarkPrefix;}}
 
    private static string mSolutionName =null;
    public static string SolutionName {get {return mSolutionName;} set {mSolutionName=value;}} 
    private static string mProductName =null;
    public static string ProductName {get {return mProductName;} set {mProductName=value;}} 
    private static string mProjectName =null;
    public static string ProjectName {get {return mProjectName;} set {mProjectName=value;}} 

    private static string mSolutionRegistryKeyName =null;
    /// <summary>
    /// The name is fixed on first read. If SolutionName is still null then, the path ends in a bare
    /// backslash, and later changes to SolutionName are ignored.
    /// </summary>
    public static string SolutionRegistryKeyName 
    {
       get 
       {
         if (mSolutionRegistryKeyName==null)      
           mSolutionRegistryKeyName="Software\\"+TradeMarkPrefix+"\\"+SolutionName;
         return mSolutionRegistryKeyName;
       }
    } 

    private static RegistryKey mSolutionRegistryKey =null;

    /// <summary>
    /// Obtained through Registry.ForceKey under HKEY_CURRENT_USER on first read and then kept. The
    /// Product and Project pairs below follow the same pattern.
    /// </summary>
    public static RegistryKey SolutionRegistryKey 
    {
       get 
       {
         if (mSolutionRegistryKey==null)      
           mSolutionRegistryKey=Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser,SolutionRegistryKeyName);
         return mSolutionRegistryKey;
       }
    } 

    private static string mProductRegistryKeyName =null;

    public static string ProductRegistryKeyName 
    {
       get 
       {
         if (mProductRegistryKeyName==null)      
           mProductRegistryKeyName="Software\\"+TradeMarkPrefix+"\\"+ProductName;
         return mProductRegistryKeyName;
       }
    } 

    private static RegistryKey mProductRegistryKey =null;

    public static RegistryKey ProductRegistryKey 
    {
       get 
       {
         if (mProductRegistryKey==null)      
           mProductRegistryKey=Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser,ProductRegistryKeyName);
         return mProductRegistryKey;
       }
    } 

    private static string mProjectRegistryKeyName =null;

    public static string ProjectRegistryKeyName 
    {
       get 
       {
         if (mProjectRegistryKeyName==null)      
           mProjectRegistryKeyName="Software\\"+TradeMarkPrefix+"\\"+ProjectName;
         return mProjectRegistryKeyName;
       }
    } 

    private static RegistryKey mProjectRegistryKey =null;

    public static RegistryKey ProjectRegistryKey 
    {
       get 
       {
         if (mProjectRegistryKey==null)      
           mProjectRegistryKey=Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser,ProjectRegistryKeyName);
         return mProjectRegistryKey;
       }
    } 

    /// <summary>
    /// Unlike the registry members, this is rebuilt on every read. It takes the local application
    /// data folder, then the trade-mark prefix, then SolutionName, and passes each stage through
    /// Files.ForceDirectoryName before appending the next part.
    /// </summary>
    public static string SolutionDocumentsDirectoryName {get {string s=Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);s = Files.ForceDirectoryName(s)+""+TradeMarkPrefix;s = Files.ForceDirectoryName(s)+""+SolutionName;s = Files.ForceDirectoryName(s);return s;}} 
    public static string ProjectDocumentsDirectoryName {get {string s=Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);s = Files.ForceDirectoryName(s)+""+TradeMarkPrefix;s = Files.ForceDirectoryName(s)+""+ProjectName;s = Files.ForceDirectoryName(s);return s;}} 
    /// <summary>
    /// The file name is appended with no separator of its own, directly after the last
    /// Files.ForceDirectoryName result.
    /// </summary>
    public static string   ProjectLogFileName {get {return ProjectDocumentsDirectoryName+"ErrorLog.txt";}} 

    private static string mCustomizationRegistryKeyName =null;

    public static string CustomizationRegistryKeyName 
    {
       get 
       {
         // Nested under the project key, so it inherits the project-name caching: once built, it
         // does not follow later changes to ProjectName.
         if (mCustomizationRegistryKeyName==null)      
           mCustomizationRegistryKeyName=ProjectRegistryKeyName+"\\Customization";
         return mCustomizationRegistryKeyName;
       }
    } 

    private static RegistryKey mCustomizationRegistryKey =null;

    public static RegistryKey CustomizationRegistryKey 
    {
       get 
       {
         if (mCustomizationRegistryKey==null)      
           mCustomizationRegistryKey=Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser,CustomizationRegistryKeyName);
         return mCustomizationRegistryKey;
       }
    } 

    private static  TPluginLibraries mLibraries =null;
    public static TPluginLibraries Libraries 
    {
      get 
      {
        if (mLibraries==null)
        {
          mLibraries=new TPluginLibraries();
          // The handler is attached only in the same step that creates the collection, so it is
          // never added twice.
          AppDomain.CurrentDomain.AssemblyResolve+=new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }
        return mLibraries;
      }
    }
    
    /// <summary>
    /// The runtime calls this when it cannot load an assembly. It returns the first library whose
    /// Assembly.FullName equals the requested name exactly, or null, in which case the load fails
    /// as usual. It searches Libraries only, not PluginLibraries.
    /// </summary>
    static Assembly CurrentDomain_AssemblyResolve(Object aSender, ResolveEventArgs aResolveEventArgs)
    {
      if (Libraries!=null)
      {
        for (int i=0; i<Libraries.Count; i++)
          if (Libraries[i].Assembly.FullName==aResolveEventArgs.Name)
            return Libraries[i].Assembly;
      }
      return null;
    }

// Imgages
    private static ImageList mTinyImageList=null;
    public static ImageList  TinyImageList
    {     
      get 
      {
        if (mTinyImageList==null)
        {
          mTinyImageList=new ImageList();
          // The list is 13x13 with 32-bit colour. Its icons come from an embedded resource stream,
          // which is passed to Graphics.LoadIcons together with the list's native Handle.
          mTinyImageList.ImageSize=new System.Drawing.Size(13,13);
          mTinyImageList.ColorDepth=ColorDepth.Depth32Bit;
          mTinyImageList.TransparentColor=System.Drawing.Color.Transparent;
          Graphics.LoadIcons(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("LORVEBEX.LORVEBEX.TinyImages.icl"),mTinyImageList.Handle,System.IntPtr.Zero);
        }
        return mTinyImageList;
      }
    }

    private static ImageList mSmallImageList=null;
    public static ImageList  SmallImageList
    {     
      get 
      {
        if (mSmallImageList==null)
        {
          // Created empty; unlike TinyImageList, nothing is loaded into it here.
          mSmallImageList=new ImageList();
          mSmallImageList.ColorDepth=ColorDepth.Depth32Bit;
          mSmallImageList.ImageSize=new System.Drawing.Size(16,16);
        }
        return mSmallImageList;
      }
    }

    private static ImageList mLargeImageList=null;
    public static ImageList  LargeImageList
    {     
      get 
      {
        if (mLargeImageList==null)
        {
          mLargeImageList=new ImageList();
          mLargeImageList.ColorDepth=ColorDepth.Depth32Bit;
          mLargeImageList.ImageSize=new System.Drawing.Size(32,32);
        }
        return mLargeImageList;
      }
    }
    
    private static TTemplatter mTemplatter=null;
    public static TTemplatter Templatter 
    {
      get 
      {
        if (mTemplatter==null)
          mTemplatter  = new TTemplatter();
        return mTemplatter;
      }
    }
    
    /// <summary>
    /// One bit pattern per EPenStyle value, indexed by the enum's integer value. mPenMasks holds a
    /// single moving bit per style, which CheckPenInDot advances.
    /// </summary>
    private static int[] mPenBits  = new int [] { 1073741823, 1057226751,  119304647,  1057194495,  1058828799 };
    private static int[] mPenMasks = new int [] {          1,          1,          1,          1,            1 };
    
    /// <summary>
    /// Each call doubles the style's mask and wraps it to 1 once it passes 1073741823, so the mask
    /// runs 2, 4, … 536870912, 1 and repeats every 30 calls. The result says whether that bit is
    /// set in the style's pattern. The mask state is shared, so every caller advances the same
    /// sequence for a style.
    /// </summary>
    public static bool CheckPenInDot(EPenStyle aPenStyle)
    {
      int n=mPenMasks[(int)aPenStyle]; n+=n; if (n>1073741823) n=1; mPenMasks[(int)aPenStyle]=n;
      return ((mPenBits[(int)aPenStyle] & n) == n);
    }

    public static Random Random = new Random(DateTime.Now.Millisecond);
    /// <summary>
    /// A distinct instance that equals only itself by reference, usable as a marker value.
    /// </summary>
    public static object InvalidObject = new object();

    public static FolderBrowserDialog FolderBrowserDialog
    {
      get 
      {
        if (mFolderBrowserDialog==null)
        {
          mFolderBrowserDialog=new FolderBrowserDialog();
          mFolderBrowserDialog.RootFolder=Environment.SpecialFolder.MyComputer;
          mFolderBrowserDialog.ShowNewFolderButton=true;
          // Reading OpenFileDialog here creates that dialog if needed. The folder dialog then
          // starts in the directory of the file name it holds, or with no selection when that name
          // is empty.
          string vFileName=OpenFileDialog.FileName;
          mFolderBrowserDialog.SelectedPath=string.IsNullOrEmpty(vFileName) ? string.Empty : Path.GetDirectoryName(vFileName);
          mFolderBrowserDialog.Description=" Select a folder";
        }
        return mFolderBrowserDialog;
      }
    }

    private static FolderBrowserDialog mFolderBrowserDialog=null;

    public static OpenFileDialog OpenFileDialog
    {
      get 
      {
        if (mOpenFileDialog==null)
        {
          mOpenFileDialog=new OpenFileDialog();
          mOpenFileDialog.RestoreDirectory=true;
          mOpenFileDialog.Title=" Open a file";
        }
        return mOpenFileDialog;
      }
    }

    private static OpenFileDialog mOpenFileDialog=null;

    public static SaveFileDialog SaveFileDialog
    {
      get 
      {
        if (mSaveFileDialog==null)
        {
          mSaveFileDialog=new SaveFileDialog();
          // mSaveFileDialog is already set at this point, so these reads of SaveFileDialog return
          // the same new instance rather than recursing.
          SaveFileDialog.RestoreDirectory=false;
          SaveFileDialog.OverwritePrompt=true;
          mSaveFileDialog.Title=" Save the file";
        }
        return mSaveFileDialog;
      }
    }

    /// <summary>
    /// These stay null until assigned; nothing in this class creates them.
    /// </summary>
    public static LORVEBEX.Net.IServerChannel ServerChannel = null;
    public static LORVEBEX.Net.IClientChannel ClientChannel = null;
    public static LORVEBEX.Net.TClientManager ClientManager = null;

    private static  SaveFileDialog mSaveFileDialog=null;


    /// <summary>
    /// Not cached: Tools.GetEntryFileName is called on every read.
    /// </summary>
    public static string EntryConfigFileName {get {return Tools.GetEntryFileName("config");}} 
    public static string EntrySetupFileName {get {return Tools.GetEntryFileName("setup");}} 

    private static  TPluginLibraries mPluginLibraries=null;
    public static TPluginLibraries PluginLibraries 
    {
      get 
      {
        if (mPluginLibraries==null)
        {
          mPluginLibraries=new TPluginLibraries();
          // Plugins are loaded once, from the Plugins folder under the startup path, when the
          // collection is first read.
          mPluginLibraries.LoadPluginLibraries(LORVEBEX.Files.ForceDirectoryName(LORVEBEX.Files.GetStartupPath())+"Plugins\\","");
        }
        return mPluginLibraries;
      }
    }
  }
}
