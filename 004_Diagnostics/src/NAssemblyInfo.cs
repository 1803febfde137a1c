internal static class NAssemblyInfo
{
	public const string TitleBase = "Briradex Diagnostics";
	public const string Variant = null;
	public const string VersionBuildRevision = "0.0";
	public const string CopyrightYears = "2005-2012";
}
