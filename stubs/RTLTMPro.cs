/*
 * Stands in for RTLTMPro (a Unity asset for right-to-left text): Settings.cs names its namespace
 * and uses nothing from it, and a namespace needs one type to exist.
 */
namespace RTLTMPro
{
	internal static class Placeholder
	{
	}
}
