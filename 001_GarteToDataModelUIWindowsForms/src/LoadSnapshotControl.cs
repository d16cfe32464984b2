using System;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Выбор снимка базы данных из списка последних файлов или через диалог.
	/// </summary>
	internal sealed class LoadSnapshotControl : DataBindedControl
	{
		private readonly ComboBox snapshotComboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly Button browseButton = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
		private readonly Button deleteButton = new Button { Text = "X", Width = 30, Dock = DockStyle.Right };
		private readonly bool selectSourceDb;

		internal LoadSnapshotControl(bool selectSourceDb)
		{
			this.selectSourceDb = selectSourceDb;
			this.Height = 30;
			this.Width = 355;
			this.Controls.Add(this.snapshotComboBox);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.deleteButton);
			this.SetBindingSource(WizardControl.WizardContext.LastSnapshots.GetBindingSource(), this.snapshotComboBox, this.deleteButton, this.browseButton);
			this.snapshotComboBox.SelectionChangeCommitted += this.snapshotComboBox_SelectionChangeCommitted;
			this.browseButton.Click += this.browseButton_Click;
			this.deleteButton.Click += this.deleteButton_Click;
		}

		internal string SnapshotFileName
		{
			get { return this.bindingSource.Current == null ? string.Empty : this.bindingSource.Current.ToString(); }
		}

		/// <summary>
		/// Valid when a snapshot, not the "(New...)" entry, is chosen and its file exists.
		/// </summary>
		internal bool IsValidControl()
		{
			AddressPath current = (AddressPath)this.bindingSource.Current;
			if (current == null || current.IsDammy)
			{
				MessageBox.Show(Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LoadSnapshotControl", "databaseSnapshotPathIsNullMessage", "Select file of datbase snapshot"),
					Language.CurrentLanguage.GetString(SectionCommon, "exclamation", "Exclamation"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return current.IsValid();
		}

		private void snapshotComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.bindingSource.Position = this.snapshotComboBox.SelectedIndex;
			if (((AddressPath)this.bindingSource.Current).IsDammy)
			{
				this.OpenFileDialog();
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			this.OpenFileDialog();
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			this.RemoveElement();
		}

		private void OpenFileDialog()
		{
			if (DataBindedControl.ResultOpenFileDialog(DataBindedControl.TypeFile.Snapshot, this.bindingSource) == DialogResult.OK)
			{
				this.AddNewElement(new AddressPath(DataBindedControl.OpenFileDialogFileName, true));
			}
		}
	}
}
