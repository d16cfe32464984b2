/*
 * Shows the wizard context's synchronization log in a read-only, unwrapped, scrollable text box
 * that fills the step, and keeps the base Back, Next and Cancel buttons.
 */
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Журнал обновления целевой базы данных.
	/// </summary>
	internal sealed class UpdateLogStepControl : StepControlBase
	{
		private const string Section = "DataModel.UI.Windows.Forms.UpdateLogStepControl";

		private readonly TextBox logTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

		internal UpdateLogStepControl()
		{
			this.Controls.Add(this.logTextBox);
		}

		internal override string HeaderTitle
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderTitle", "Update log"); }
		}

		internal override string HeaderText
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderText", "On this step you can view the scripts that were executed on the target database."); }
		}

		internal override bool NeedOperationDescription
		{
			// True makes ShowStep fill the description label from OperationDescription instead of
			// clearing it.
			get { return true; }
		}

		internal override string OperationDescription
		{
			get { return WizardControl.WizardContext.GetOperationDescription(true, true); }
		}

		internal override void Activate()
		{
			// The text is refilled on every display because ShowStep calls Activate each time, so
			// it holds the log as it stands when the step appears.
			this.logTextBox.Text = WizardControl.WizardContext.SynchronizationLog;
		}
	}
}
