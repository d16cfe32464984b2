using System;
namespace GarteTo.DotNetVersionChecker.Environment {
	/// <summary>
	/// Version.
	/// </summary>
	internal enum FrameworkVersion {
		/// <summary>
		/// Version 1.0.
		/// </summary>
		Fx10 = 0,
		/// <summary>
		/// Version 1.1.4322.573.
		/// </summary>
		Fx11 = 1,
		/// <summary>
		/// Version 2.0.50727.
		/// </summary>
		Fx20 = 2,
		/// <summary>
		/// Version 3.0.30729.
		/// </summary>
		Fx30 = 3,
		/// <summary>
		/// Version 3.5.30729.
		/// </summary>
		Fx35 = 4
	}

	/// <summary>
	/// Библиотека на базе платформы .NET Framework.
	/// </summary>
	internal enum WindowsFoundationLibrary {
		/// <summary>
		/// Windows Communication Foundation 
		/// </summary>
		WCF,
		/// <summary>
		/// Windows Presentation Foundation
		/// </summary>
		WPF,
		/// <summary>
		/// Windows Workflow Foundation
		/// </summary>
		WF,
		/// <summary>
		/// InformationCard
		/// </summary>
		CardSpace
	}
}
