using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Briradex Sample Explorer")]
[assembly: AssemblyCompany("Briradex")]
[assembly: AssemblyProduct("Briradex Sample Explorer")]
[assembly: AssemblyCopyright("Copyright © 2005-2012 Briradex")]
[assembly: AssemblyVersion("4.2.0.0")]
[assembly: InternalsVisibleTo("Neurotec.Tests")]
