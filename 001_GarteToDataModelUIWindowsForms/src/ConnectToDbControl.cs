using System;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Выбор соединения с сервером из списка последних соединений или через диалог нового соединения.
	/// </summary>
	internal sealed class ConnectToDbControl : DataBindedControl
	{
		private readonly ComboBox connectionComboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly Button editButton = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
		private readonly Button deleteButton = new Button { Text = "X", Width = 30, Dock = DockStyle.Right };
		private readonly bool selectSourceDb;

		internal ConnectToDbControl(bool selectSourceDb)
		{
			this.selectSourceDb = selectSourceDb;
			this.Height = 30;
			this.Width = 355;
			this.Controls.Add(this.connectionComboBox);
			this.Controls.Add(this.editButton);
			this.Controls.Add(this.deleteButton);
			this.SetBindingSource(WizardControl.WizardContext.LastConnections.GetBindingSource(), this.connectionComboBox, this.deleteButton, this.editButton);
			this.connectionComboBox.SelectionChangeCommitted += this.connectionComboBox_SelectionChangeCommitted;
			this.editButton.Click += this.editButton_Click;
			this.deleteButton.Click += this.deleteButton_Click;
		}

		internal AddressConnection ConnectionString
		{
			get { return (AddressConnection)this.bindingSource.Current; }
		}

		/// <summary>
		/// Valid when a connection, not the "(New...)" entry, is chosen and the server answers.
		/// </summary>
		internal bool IsValidControl()
		{
			if (this.ConnectionString == null || this.ConnectionString.IsDammy)
			{
				MessageBox.Show(Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ConnectToDbControl", "selectConnection", "Select a connection to a database"),
					Language.CurrentLanguage.GetString(SectionCommon, "exclamation", "Exclamation"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return this.ConnectionString.IsValid();
		}

		private void connectionComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.bindingSource.Position = this.connectionComboBox.SelectedIndex;
			if (this.ConnectionString.IsDammy)
			{
				this.EditConnection(new AddressConnection());
			}
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			this.EditConnection(this.ConnectionString == null || this.ConnectionString.IsDammy ? new AddressConnection() : this.ConnectionString);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			this.RemoveElement();
		}

		/// <summary>
		/// The dialog's connection is checked and put at the top of the list.
		/// </summary>
		private void EditConnection(AddressConnection connection)
		{
			using (AddConnectionForm form = new AddConnectionForm(connection))
			{
				if (form.ShowDialog(this.FindForm()) == DialogResult.OK)
				{
					this.AddNewElement(form.Connection);
				}
			}
		}
	}
}
