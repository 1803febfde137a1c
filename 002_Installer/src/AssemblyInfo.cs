using System.Reflection;

[assembly: AssemblyTitle(NAssemblyInfo.TitleBase)]
[assembly: AssemblyCompany(NComponentInfo.Company)]
[assembly: AssemblyProduct(NComponentInfo.Name)]
[assembly: AssemblyVersion(NComponentInfo.Version + "." + NAssemblyInfo.VersionBuildRevision)]
[assembly: AssemblyInformationalVersion(NVersionInfo.DotNetVersion)]
[assembly: AssemblyCopyright("Copyright © " + NAssemblyInfo.CopyrightYears + " " + NVersionInfo.Company)]
