/// <summary>
/// Holds constant company and .NET version strings, and has no behavior.
/// </summary>
internal static class NVersionInfo
{
	public const string Company = "Briradex";
	public const string DotNetVersion = "4.2.NET";
}
