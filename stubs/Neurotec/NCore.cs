/*
 * Stand-in for the SDK core (see README, "Stand-ins"): only NResult.Check, NCore.GetString and
 * NCore.Free, which 002_Installer calls.
 * Result codes: 0 and above succeed, below 0 fail; the names are the ones stubs/NInstaller/NInstaller.c
 * returns. Strings: the native side hands back malloc'd, NUL-terminated strings in the platform's
 * CharSet.Auto encoding (UTF-8 under Mono), read by GetString and given back to the allocating
 * library's NFree by Free.
 */
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public static class NResult
	{
		private static string GetName(int result)
		{
			switch (result)
			{
				case -1: return "N_E_FAILED";
				case -2: return "N_E_ARGUMENT_NULL";
				case -3: return "N_E_ARGUMENT";
				case -4: return "N_E_IO";
				case -5: return "N_E_NOT_FOUND";
				case -6: return "N_E_ALREADY_EXISTS";
				case -7: return "N_E_SERVER_UNAVAILABLE";
				default: return "unknown";
			}
		}

		public static void Check(int result)
		{
			if (result < 0)
			{
				throw new Exception(string.Format("Operation failed with result {0} ({1})", result, GetName(result)));
			}
		}
	}

	public static class NCore
	{
		[DllImport("NInstaller")]
		private static extern void NFree(IntPtr ptr);

		public static string GetString(IntPtr ptr)
		{
			return ptr == IntPtr.Zero ? null : Marshal.PtrToStringAuto(ptr);
		}

		public static void Free(IntPtr ptr)
		{
			NFree(ptr);
		}
	}
}
