/*
 * Shows a small modal prompt for a user name and a password, laid out by the shared LayoutFields
 * with OK and Cancel buttons. The caller can preset the user name and reads both fields back after
 * the dialog closes.
 */
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Запрос пароля для соединения с проверкой подлинности SQL Server.
	/// </summary>
	internal sealed class ConfirmPasswordForm : Form
	{
		private const string Section = "DataModel.UI.Windows.Forms.ConfirmPasswordForm";

		private readonly TextBox userNameTextBox = new TextBox { Width = 200 };
		private readonly TextBox passwordTextBox = new TextBox { Width = 200, UseSystemPasswordChar = true };

		internal ConfirmPasswordForm()
		{
			this.Text = Language.CurrentLanguage.GetString(Section, "Text", "Enter password");
			AddConnectionForm.LayoutFields(this, new Control[] { this.userNameTextBox, this.passwordTextBox },
				Language.CurrentLanguage.GetString(Section, "user", "User"), Language.CurrentLanguage.GetString(Section, "password", "Password"));
		}

		internal string UserName
		{
			get { return this.userNameTextBox.Text; }
			set { this.userNameTextBox.Text = value; }
		}

		/// <summary>
		/// There is no setter, so each new dialog opens with an empty password field.
		/// </summary>
		internal string Password
		{
			get { return this.passwordTextBox.Text; }
		}
	}
}
