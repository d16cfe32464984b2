/*
 * Shows a modal dialog that edits one server connection and returns a new connection built from
 * its fields. The constructor fills the fields from the given connection before it hooks the
 * events, then sets the enabled state of the user and password fields itself. Connection reads the
 * fields back and also adds the server to the shared recent servers list. LayoutFields builds the
 * label-and-field grid with OK and Cancel and is shared with the password prompt.
 */
using System;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Диалог нового соединения: сервер, проверка подлинности, пользователь, пароль, база данных.
	/// </summary>
	internal sealed class AddConnectionForm : Form
	{
		private const string Section = "DataModel.UI.Windows.Forms.AddConnectionControl";

		private readonly ComboBox serverComboBox = new ComboBox { Width = 250 };
		private readonly ComboBox authenticationComboBox = new ComboBox { Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly TextBox userTextBox = new TextBox { Width = 250 };
		private readonly TextBox passwordTextBox = new TextBox { Width = 250, UseSystemPasswordChar = true };
		private readonly ComboBox databaseComboBox = new ComboBox { Width = 250 };
		/// <summary>
		/// This flag is set the first time the server list opens, so the server search runs at most
		/// once per dialog.
		/// </summary>
		private bool serversListed;

		internal AddConnectionForm(AddressConnection connection)
		{
			this.Text = Language.CurrentLanguage.GetString(Section, "Text", "Connection to a database");
			this.authenticationComboBox.Items.Add(Language.CurrentLanguage.GetString(Section, "windowsAuthentication", "Windows authentication"));
			this.authenticationComboBox.Items.Add(Language.CurrentLanguage.GetString(Section, "sqlAuthentication", "SQL Server authentication"));
			this.serverComboBox.Items.AddRange(WizardControl.WizardContext.LastServers.ToArray());

			this.serverComboBox.Text = connection.DataSource;
			// Index 0 is Windows authentication and index 1 is SQL Server authentication, in the
			// order the items were added above.
			this.authenticationComboBox.SelectedIndex = connection.IntegratedSecurity ? 0 : 1;
			this.userTextBox.Text = connection.UserID;
			this.passwordTextBox.Text = connection.Password;
			this.databaseComboBox.Text = connection.InitialCatalog;
			// The handler is not hooked yet when SelectedIndex is set above, so it is called here
			// to match the user and password fields to the starting choice.
			this.authenticationComboBox_SelectedIndexChanged(this, EventArgs.Empty);

			this.serverComboBox.DropDown += this.serverComboBox_DropDown;
			this.databaseComboBox.DropDown += this.databaseComboBox_DropDown;
			this.authenticationComboBox.SelectedIndexChanged += this.authenticationComboBox_SelectedIndexChanged;
			AddConnectionForm.LayoutFields(this,
				new Control[] { this.serverComboBox, this.authenticationComboBox, this.userTextBox, this.passwordTextBox, this.databaseComboBox },
				Language.CurrentLanguage.GetString(Section, "server", "Server"),
				Language.CurrentLanguage.GetString(Section, "authentication", "Authentication"),
				Language.CurrentLanguage.GetString(Section, "user", "User"),
				Language.CurrentLanguage.GetString(Section, "password", "Password"),
				Language.CurrentLanguage.GetString(Section, "database", "Database"));
		}

		/// <summary>
		/// The connection the dialog describes; the server is remembered.
		/// </summary>
		internal AddressConnection Connection
		{
			get
			{
				AddressConnection connection = new AddressConnection();
				connection.DataSource = this.serverComboBox.Text;
				// This uses the same index rule as the constructor. With Windows authentication,
				// the user and password keep whatever values a new AddressConnection has.
				connection.IntegratedSecurity = this.authenticationComboBox.SelectedIndex == 0;
				if (!connection.IntegratedSecurity)
				{
					connection.UserID = this.userTextBox.Text;
					connection.Password = this.passwordTextBox.Text;
				}
				connection.InitialCatalog = this.databaseComboBox.Text;
				// Each read of this property has a side effect: a non-empty server that is not yet
				// in the shared recent list is added to it.
				if (!string.IsNullOrEmpty(this.serverComboBox.Text) && !WizardControl.WizardContext.LastServers.Contains(this.serverComboBox.Text))
				{
					WizardControl.WizardContext.LastServers.Add(this.serverComboBox.Text);
				}
				return connection;
			}
		}

		/// <summary>
		/// Lays out labelled fields with OK and Cancel buttons.
		/// </summary>
		internal static void LayoutFields(Form form, Control[] fields, params string[] labels)
		{
			TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
			// Labels pair with fields by index, so labels needs at least as many entries as
			// fields. The two-column table puts each label left of its field, and OK and Cancel
			// share the last row.
			for (int i = 0; i < fields.Length; i++)
			{
				panel.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left });
				panel.Controls.Add(fields[i]);
			}
			Button okButton = new Button { Text = Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "ok", "OK"), DialogResult = DialogResult.OK };
			Button cancelButton = new Button { Text = Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "cancel", "Cancel"), DialogResult = DialogResult.Cancel };
			panel.Controls.Add(okButton);
			panel.Controls.Add(cancelButton);
			form.Controls.Add(panel);
			// Enter presses OK and Escape presses Cancel, and each button's DialogResult closes
			// the modal dialog with that result.
			form.AcceptButton = okButton;
			form.CancelButton = cancelButton;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.AutoSize = true;
			form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
		}

		private void authenticationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only SQL Server authentication needs a user and a password.
			this.userTextBox.Enabled = this.passwordTextBox.Enabled = this.authenticationComboBox.SelectedIndex == 1;
		}

		private void serverComboBox_DropDown(object sender, EventArgs e)
		{
			if (this.serversListed)
			{
				return;
			}

			this.serversListed = true;
			string localServer = string.Empty;
			foreach (string server in DatabaseUtils.GetListServers(ref localServer, true))
			{
				// Servers already in the list, such as the recent ones, are not added a second
				// time.
				if (!this.serverComboBox.Items.Contains(server))
				{
					this.serverComboBox.Items.Add(server);
				}
			}
		}

		private void databaseComboBox_DropDown(object sender, EventArgs e)
		{
			// The list is refilled each time it opens, because the databases depend on the server
			// text, which may have changed since the last opening.
			this.databaseComboBox.Items.Clear();
			this.databaseComboBox.Items.AddRange(DatabaseUtils.GetListDatabases(this.serverComboBox.Text, false));
		}
	}
}
