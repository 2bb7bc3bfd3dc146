/*
 * Compiles script source text or files at run time through CodeDom providers, and keeps
 * per-language script templates. A caller picks an ELanguage and can fill an Evidence with
 * assemblies through AddReferencedAssemblies. The convenience overloads then create a provider,
 * build CompilerParameters from that evidence, compile, and dispose of the provider. Helper
 * methods map each ELanguage to a file extension, a dialog filter and an image index, and map a
 * file name back to a language. Templates hold one text per language, are grouped into typed
 * collections, and are expanded through the shared Global.Templatter.
 */
using System;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.JScript;
using Microsoft.VisualBasic;
using System.Security;
using System.Security.Policy;
using LORVEBEX.Classes;

namespace LORVEBEX
{
  public static class Scripts
  {
    public delegate void LoadReferencedAssembliesDelegat(Object aSender,Evidence aEvidence);

    /// <summary>
    /// The assemblies added here later become compiler references, because CreateCompilerParameters
    /// adds the Location of each assembly the evidence enumerates.
    /// </summary>
    public static void AddReferencedAssemblies(Evidence aEvidence)
    {
      aEvidence.AddAssembly(typeof(System.Uri).Assembly);
      aEvidence.AddAssembly(typeof(System.Drawing.Point).Assembly);
      aEvidence.AddAssembly(typeof(System.Windows.Forms.Control).Assembly);
    }

    public enum ELanguage {CSharp, Cpp, VBScript, JScript}
    /// <summary>
    /// Extensions have no leading dot; GetLanguageByFileName compares against these values.
    /// </summary>
    public static string GetScriptFileExtention(ELanguage aELanguage) 
    {
      if      (aELanguage==ELanguage.CSharp) 
        return "cs";
      else if (aELanguage==ELanguage.Cpp) 
        return "cpp";
      else if (aELanguage==ELanguage.VBScript) 
        return "vb";
      else if (aELanguage==ELanguage.JScript) 
        return "js";
      throw new ArgumentException("ArgumentException: LORVEBEX.Scripts.GetScriptFileExtention: "+aELanguage.ToString());
    }

    public static string GetScriptFileFilters(ELanguage aELanguage) 
    {
      if      (aELanguage==ELanguage.CSharp) 
        return "Visual C# files (*.cs)|*.cs";
      else if (aELanguage==ELanguage.Cpp) 
        return "C++ files (*.cpp)|*.cpp";
      else if (aELanguage==ELanguage.VBScript) 
        return "Visual basic files (*.vb)|*.vb";
      else if (aELanguage==ELanguage.JScript) 
        return "Visual J# files (*.js)|*.js";
      throw new ArgumentException("ArgumentException: LORVEBEX.Scripts.GetScriptFileFilters: "+aELanguage.ToString());
    }

    public static int GetLanguageImageIndex(ELanguage aELanguage) 
    {
      if      (aELanguage==ELanguage.CSharp) 
        return ImageIndexes.CSharp;
      else if (aELanguage==ELanguage.Cpp) 
        return ImageIndexes.CPP;
      else if (aELanguage==ELanguage.VBScript) 
        return ImageIndexes.VBScript;
      else if (aELanguage==ELanguage.JScript) 
        return ImageIndexes.JScript;

      return ImageIndexes.Empty;
    }

    public static ELanguage GetLanguageByFileName(string aFileName)
    {
      // The extension is lower-cased before comparing, so "A.CS" maps to CSharp. An extension that
      // matches none of the four also falls back to CSharp.
      string s=Files.GetExtension(aFileName).ToLower() ;

      if (s==GetScriptFileExtention(ELanguage.CSharp))       
        return ELanguage.CSharp;
      else if (s==GetScriptFileExtention(ELanguage.Cpp))  
        return ELanguage.Cpp;
      else if (s==GetScriptFileExtention(ELanguage.VBScript))  
        return ELanguage.VBScript;
      else if (s==GetScriptFileExtention(ELanguage.JScript)) 
        return ELanguage.JScript;
      return ELanguage.CSharp;
    }

    /// <summary>
    /// Cpp has an extension, a filter and an image index but no provider, so it throws here. The
    /// compile overloads that take an ELanguage therefore throw for Cpp too.
    /// </summary>
    public static CodeDomProvider CreateCodeDomProvider(ELanguage aELanguage)
    {
      if (aELanguage==ELanguage.CSharp)
        return new CSharpCodeProvider();
      else if (aELanguage==ELanguage.VBScript)
        return new VBCodeProvider();
      else if (aELanguage==ELanguage.JScript)
        return new JScriptCodeProvider();
      throw new ArgumentException("ArgumentException: LORVEBEX.Scripts.CreateCodeDomProvider: "+aELanguage.ToString());
    }

    public enum EConfigurationKind {Debug, Release}
    /// <summary>
    /// Code is generated in memory even when an output name is given. Debug appends defines, full
    /// debug information and disabled optimisation to CompilerOptions; Release adds nothing. Quotes
    /// are stripped from the key file path before it is wrapped in quotes, so C:\k"ey.snk becomes
    /// /keyfile:"C:\key.snk".
    /// </summary>
    public static CompilerParameters CreateCompilerParameters(Evidence aEvidence, string aOutputAssembly, EConfigurationKind aConfigurationKind, string aKeyFile)
    {
      CompilerParameters r=new CompilerParameters();

      if (aEvidence!=null)
      {
        var vAssemblies=aEvidence.GetAssemblyEnumerator();
        vAssemblies.Reset();
        while (vAssemblies.MoveNext())
        {
          var vAssembly=vAssemblies.Current as System.Reflection.Assembly;
          { 
            r.ReferencedAssemblies.Add(vAssembly.Location);
          }
        }
      }
      r.OutputAssembly=aOutputAssembly;
      r.GenerateInMemory = true;
      if (aConfigurationKind==EConfigurationKind.Debug)
        r.CompilerOptions=r.CompilerOptions+
        " /define:DEBUG;TRACE "+
        "/debug+ "+
        "/debug:full "+
        "/optimize-";
     
      if (!string.IsNullOrEmpty(aKeyFile))
        r.CompilerOptions=r.CompilerOptions+" /keyfile:\""+aKeyFile.Replace("\"","")+"\"";

      return r;
    }

    public static CompilerResults CompileAssemblyFromSource(string[] aSources, CodeDomProvider aCodeDomProvider, CompilerParameters aCompilerParameters)
    {
      return aCodeDomProvider.CompileAssemblyFromSource(aCompilerParameters,aSources);
    }

    public static CompilerResults CompileAssemblyFromSource(string[] aSources, ELanguage aELanguage, Evidence aEvidence, string aOutputAssembly, EConfigurationKind aConfigurationKind, string aKeyFile)
    {
      // The provider lives only for this one compile and is disposed of when the using block ends.
      using (CodeDomProvider vCodeDomProvider = CreateCodeDomProvider(aELanguage))
      {
        CompilerParameters vCompilerParameters = CreateCompilerParameters(aEvidence,aOutputAssembly,aConfigurationKind,aKeyFile);
        return CompileAssemblyFromSource(aSources,vCodeDomProvider,vCompilerParameters);
      }
    }

    public static CompilerResults CompileAssemblyFromFile(string[] aFiles, CodeDomProvider aCodeDomProvider, CompilerParameters aCompilerParameters)
    {
      return aCodeDomProvider.CompileAssemblyFromFile(aCompilerParameters,aFiles);
    }

    public static CompilerResults CompileAssemblyFromFile(string[] aFiles, ELanguage aELanguage, Evidence aEvidence, string aOutputAssembly, EConfigurationKind aConfigurationKind, string aKeyFile)
    {
      using (CodeDomProvider vCodeDomProvider = CreateCodeDomProvider(aELanguage))
      {
        CompilerParameters vCompilerParameters = CreateCompilerParameters(aEvidence,aOutputAssembly,aConfigurationKind,aKeyFile);
        return CompileAssemblyFromFile(aFiles,vCodeDomProvider,vCompilerParameters);
      }
    }

    /// <summary>TScriptTemplate</summary>
    public class TScriptTemplate : TObject
    {
      /// <summary>
      /// Redeclared only to put [Stored] on the inherited Name.
      /// </summary>
      [Stored] public override string Name {get {return base.Name;} set {base.Name=value;}}
      private string mCSharp= string.Empty;     [Stored] public string CSharp {get {return mCSharp;} set {mCSharp=value;}}
      private string mCpp= string.Empty;        [Stored] public string Cpp {get {return mCpp;} set {mCpp=value;}}
      private string mVBScript= string.Empty;   [Stored] public string VBScript {get {return mVBScript;} set {mVBScript=value;}}
      private string mJScript= string.Empty;    [Stored] public string JScript {get {return mJScript;} set {mJScript=value;}}
      /// <summary>
      /// NextID is a getter with a side effect: each read increments Count first. With Count at 0
      /// it returns "1", and CurrentID then also gives "1".
      /// </summary>
      private int mCount;   public int Count {get {return mCount;} set {mCount=value;}}

      public string CurrentID {get {return Count.ToString();}}
      public string NextID {get {Count++; return CurrentID;}}
    
      /// <summary>
      /// Any value other than CSharp, Cpp or VBScript reads and writes the JScript text.
      /// </summary>
      public string this[ELanguage aIndex] 
      {
        get{
          if (aIndex==ELanguage.CSharp) return this.CSharp;
          if (aIndex==ELanguage.Cpp) return this.Cpp;
          if (aIndex==ELanguage.VBScript) return this.VBScript;
          else return this.JScript;
        }
        set{
          if (aIndex==ELanguage.CSharp) this.CSharp=value;
          else if (aIndex==ELanguage.Cpp) this.Cpp=value;
          else if (aIndex==ELanguage.VBScript) this.VBScript=value;
          else this.JScript=value;
        }
      }

      public string GetTemplate(ELanguage aLanguage) 
      {
        // Passes this template and the text for the chosen language to the shared
        // Global.Templatter.
        return LORVEBEX.Global.Templatter.Process(this,this[aLanguage]);
      }

    }

    /// <summary>TScriptTemplates</summary>
    public class TScriptTemplates : TCollection
    {
      /// <summary>
      /// Hides the base indexer with a typed one; an element that is not a TScriptTemplate reads as
      /// null through the as cast.
      /// </summary>
      public new TScriptTemplate this[int aIndex] {get {return base[aIndex] as TScriptTemplate;} set {base[aIndex]=value;}}
      /// <summary>
      /// The element type is handed to the TCollection base constructor.
      /// </summary>
      public TScriptTemplates() : base(typeof(TScriptTemplate)){}
    }

    /// <summary>TScriptTemplateGroup</summary>
    public class TScriptTemplateGroup : TObject
    {
      [Stored] public override string Name {get {return base.Name;} set {base.Name=value;}}
      /// <summary>
      /// The collection is created with the group and has no setter, so the group keeps the same
      /// instance.
      /// </summary>
      private TScriptTemplates mTemplates = new TScriptTemplates();   [Stored] public TScriptTemplates Templates {get {return mTemplates;}}
    }

    /// <summary>TScriptTemplateGroups</summary>
    public class TScriptTemplateGroups : TCollection
    {
      /// <summary>
      /// Same typed-indexer pattern as TScriptTemplates, applied to groups.
      /// </summary>
      public new TScriptTemplateGroup this[int aIndex] {get {return base[aIndex] as TScriptTemplateGroup;} set {base[aIndex]=value;}}
      public TScriptTemplateGroups() : base(typeof(TScriptTemplateGroup)){}
    }
  }
}
