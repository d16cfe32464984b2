using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using GarteTo.DataModel.MsSql;
using System.Resources;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// Defines the source data for the wizard.
    /// </summary>
    internal interface IDataSource
	{
		/// <summary>
		/// Gets the user control of the data source.
		/// </summary>
		/// <value>User control for the wizard.</value>
		Control UserControl { get; }
		/// <summary>
		/// Gets a value indicating whether data source is available.
		/// </summary>
		bool IsAvailable { get; }
		/// <summary>
		/// Gets the data source description.
		/// </summary>
		string FriendlyName { get; }
		/// <summary>
		/// Creates a database.
		/// </summary>
		Database Reverse(IProgress reverseProgress);
	}
}
