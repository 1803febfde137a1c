/// <summary>
/// Compile-time constants giving the company and .NET version label.
/// </summary>
internal static class NVersionInfo
{
	public const string Company = "Briradex";
	public const string DotNetVersion = "4.2.NET";
}
