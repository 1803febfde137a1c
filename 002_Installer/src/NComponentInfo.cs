/// <summary>
/// Compile-time constants naming the component, its company and version.
/// </summary>
internal static class NComponentInfo
{
	public const string Company = "Briradex";
	public const string Name = "Briradex Licensing Tools";
	public const string Version = "4.2";
}
