using System;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Список последних адресов с кнопками изменения и удаления; пункт "(New...)" и кнопка
	/// изменения вызывают Edit.
	/// </summary>
	internal abstract class AddressListControl : DataBindedControl
	{
		protected readonly ComboBox comboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly Button editButton = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
		private readonly Button deleteButton = new Button { Text = "X", Width = 30, Dock = DockStyle.Right };

		protected AddressListControl(BindingSource source)
		{
			this.Height = 30;
			this.Width = 355;
			this.Controls.Add(this.comboBox);
			this.Controls.Add(this.editButton);
			this.Controls.Add(this.deleteButton);
			this.SetBindingSource(source, this.comboBox, this.deleteButton, this.editButton);
			this.comboBox.SelectionChangeCommitted += this.comboBox_SelectionChangeCommitted;
			this.editButton.Click += this.editButton_Click;
			this.deleteButton.Click += this.deleteButton_Click;
		}

		/// <summary>
		/// The address chosen on this step: the other database step shares the list and may add to it.
		/// </summary>
		private AddressDatabase chosen;

		protected AddressDatabase Current
		{
			get { return this.chosen; }
		}

		/// <summary>
		/// Lists the shared list's present entries with this step's choice selected.
		/// </summary>
		internal override void Activate()
		{
			base.Activate();
			this.bindingSource.Position = this.bindingSource.IndexOf(this.chosen);
			this.comboBox.SelectedIndex = this.bindingSource.Position;
			this.chosen = (AddressDatabase)this.bindingSource.Current;
		}

		protected abstract void Edit();

		/// <summary>
		/// Valid when an address, not the "(New...)" entry, is chosen and it passes its check.
		/// </summary>
		protected bool IsValidCurrent(string section, string key, string text)
		{
			if (this.Current == null || this.Current.IsDummy)
			{
				MessageBox.Show(Language.CurrentLanguage.GetString(section, key, text),
					Language.CurrentLanguage.GetString(SectionCommon, "exclamation", "Exclamation"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return this.Current.IsValid();
		}

		private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.bindingSource.Position = this.comboBox.SelectedIndex;
			this.chosen = (AddressDatabase)this.bindingSource.Current;
			if (this.Current.IsDummy)
			{
				this.editButton_Click(sender, e);
			}
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			this.Edit();
			this.chosen = (AddressDatabase)this.bindingSource.Current;
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			this.RemoveElement();
			this.chosen = (AddressDatabase)this.bindingSource.Current;
		}
	}
}
