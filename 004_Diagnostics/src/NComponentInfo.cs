/*
 * Holds constant strings for company, component name and version; it has no behavior.
 */
using System;
using System.Security;
using System.Security.Permissions;

internal static class NComponentInfo
{
	public const string Company = "Briradex";
	public const string Name = "Briradex Licensing Tools";
	public const string Version = "4.2";
}
