using System.Reflection;
using System.Resources;
using System.Windows;

// General Information for an assembly is controlled thorugh the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("SounderSequenceManager")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("Example Author")]
[assembly: AssemblyProduct("SounderSequenceManager")]
[assembly: AssemblyCopyright("Copyright © Example Author 2011")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyDelaySign(false)]
[assembly: AssemblyVersion("1.0.7578.13775")]
[assembly: AssemblyFileVersion("1.0.7578.13775")]

[assembly: NeutralResourcesLanguage("en-US")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
