/*
 * Holds constant strings for company, component name and version; it has no behavior.
 */
internal static class NComponentInfo
{
	public const string Company = "Briradex";
	public const string Name = "Briradex Licensing Tools";
	public const string Version = "4.2";
}
