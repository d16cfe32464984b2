using System.Windows.Forms;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Выбор соединения с сервером из списка последних соединений или через диалог нового соединения.
	/// </summary>
	internal sealed class ConnectToDbControl : AddressListControl
	{
		internal ConnectToDbControl(bool selectSourceDb)
			: base(WizardControl.WizardContext.LastConnections.GetBindingSource())
		{
		}

		internal AddressConnection ConnectionString
		{
			get { return (AddressConnection)this.Current; }
		}

		internal bool IsValidControl()
		{
			return this.IsValidCurrent("DataModel.UI.Windows.Forms.ConnectToDbControl", "selectConnection", "Select a connection to a database");
		}

		/// <summary>
		/// The dialog's connection is checked and put at the top of the list.
		/// </summary>
		protected override void Edit()
		{
			using (AddConnectionForm form = new AddConnectionForm(this.ConnectionString == null || this.ConnectionString.IsDummy ? new AddressConnection() : this.ConnectionString))
			{
				if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
				{
					this.AddNewElement(form.Connection);
				}
			}
		}
	}
}
