using Microsoft.Win32;

namespace GarteTo.DotNetVersionChecker.Environment {
	/// <summary>
	/// Определение установленных версий .NET Framework по реестру.
	/// </summary>
	internal static class FrameworkVersionDetection {
		private static readonly string[] SetupKeys = { "v1.0", "v1.1.4322", "v2.0.50727", "v3.0", "v3.5" };

		/// <summary>
		/// True when the version's setup key has Install = 1.
		/// </summary>
		internal static bool IsInstalled(FrameworkVersion version) {
			object install = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\" + SetupKeys[(int)version], "Install", 0);
			return install is int && (int)install == 1;
		}
	}
}
