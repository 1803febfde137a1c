/*
 * Wraps entry points of the native NInstaller library for service registration, trial-server
 * testing, and license ID generation, activation and deactivation. Each public method calls its
 * extern counterpart and passes the integer result to NResult.Check. Calls that produce a string
 * get a native pointer through an out parameter. They read it with NCore.GetString and release it
 * with NCore.Free in a finally block. Overloads without idGenPath forward null for it.
 */
using System;
using System.Runtime.InteropServices;

namespace Neurotec.Installer
{
	public class NInstaller
	{
		/// <summary>
		/// Every DllImport in the class resolves against this single library name.
		/// </summary>
		private const string DllName = "NInstaller";

		#region Service

		/// <summary>
		/// CharSet.Auto marshals the strings as UTF-16 on Windows NT-family systems; the int return
		/// is only consumed by NResult.Check.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NRegisterService(string name, string path, string description);

		public static void RegisterService(string name, string binPath, string description)
		{
			NResult.Check(NRegisterService(name, binPath, description));
		}

		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NUnregisterService(string name);

		public static void UnregisterService(string name)
		{
			NResult.Check(NUnregisterService(name));
		}

		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NServiceExists(string name);

		public static bool ServiceExists(string name)
		{
			int result = NServiceExists(name);
			NResult.Check(result);
			return result != 0;
		}

		#endregion

		#region Functions

		/// <summary>
		/// No CharSet is set because no strings cross this boundary.
		/// </summary>
		[DllImport(DllName)]
		private static extern int NTestTrialServer();

		public static void TestTrialServer()
		{
			NResult.Check(NTestTrialServer());
		}

		/// <summary>
		/// The out IntPtr is read and freed by GenerateId rather than marshalled directly as a
		/// string.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NGenerateId(string idGenPath, string serialNumber, out IntPtr id);

		public static string GenerateId(string serialNumber)
		{
			// Passing null for idGenPath makes the marshaller send a null pointer for that
			// argument.
			return GenerateId(null, serialNumber);
		}

		public static string GenerateId(string idGenPath, string serialNumber)
		{
			// Starting at zero means the finally block hands zero to NCore.Free if the native call
			// throws before filling the pointer.
			IntPtr id = IntPtr.Zero;
			try
			{
				// Check runs before GetString, so the pointer is read only after its result code
				// has passed through Check.
				NResult.Check(NGenerateId(idGenPath, serialNumber, out id));
				return NCore.GetString(id);
			}
			finally
			{
				// Runs on both the return path and the exception path, after GetString has
				// produced the managed copy.
				NCore.Free(id);
			}
		}

		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NActivateOnline(string id, out IntPtr license);

		public static string ActivateOnline(string id)
		{
			IntPtr license = IntPtr.Zero;
			try
			{
				NResult.Check(NActivateOnline(id, out license));
				return NCore.GetString(license);
			}
			finally
			{
				// Same pattern as GenerateId: the native buffer is released whether Check throws
				// or GetString returns.
				NCore.Free(license);
			}
		}

		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NGenerateDeactivationId(string idGenPath, string productName, out IntPtr deactivationId);

		public static string GenerateDeactivationId(string productName)
		{
			return GenerateDeactivationId(null, productName);
		}

		public static string GenerateDeactivationId(string idGenPath, string productName)
		{
			IntPtr deactivationId = IntPtr.Zero;
			try
			{
				NResult.Check(NGenerateDeactivationId(idGenPath, productName, out deactivationId));
				return NCore.GetString(deactivationId);
			}
			finally
			{
				NCore.Free(deactivationId);
			}
		}


		[DllImport(DllName, CharSet = CharSet.Auto)]
		private static extern int NGenerateDeactivationIdForLicense(string idGenPath, string license, out IntPtr deactivationId);

		public static string GenerateDeactivationIdForLicense(string license)
		{
			return GenerateDeactivationIdForLicense(null, license);
		}

		public static string GenerateDeactivationIdForLicense(string idGenPath, string license)
		{
			IntPtr deactivationId = IntPtr.Zero;
			try
			{
				NResult.Check(NGenerateDeactivationIdForLicense(idGenPath, license, out deactivationId));
				return NCore.GetString(deactivationId);
			}
			finally
			{
				NCore.Free(deactivationId);
			}
		}

		#endregion
	}
}
