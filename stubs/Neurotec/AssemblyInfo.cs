// Stand-in for the biometric SDK (see README, "Stand-ins"): assembly attributes.
using System.Reflection;

[assembly: AssemblyTitle("Neurotec")]
[assembly: AssemblyCompany("Briradex")]
[assembly: AssemblyProduct("Briradex SDK stand-in")]
[assembly: AssemblyVersion("4.2.0.0")]
[assembly: AssemblyCopyright("Copyright © 2005-2012 Briradex")]
