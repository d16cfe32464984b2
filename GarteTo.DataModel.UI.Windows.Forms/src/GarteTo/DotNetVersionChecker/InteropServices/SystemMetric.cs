namespace GarteTo.DotNetVersionChecker.InteropServices {
	/// <summary>
	/// Индекс метрики для GetSystemMetrics; код не запрашивает ни одной.
	/// </summary>
	internal enum SystemMetric {
	}
}
