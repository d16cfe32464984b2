/*
 * Offers the three wizard actions as radio buttons, with Compare checked at first, and on Next
 * builds the wizard's remaining steps for the chosen action. Each step is inserted just before the
 * finish step, so the steps run in the order they are inserted.
 */
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Первый шаг: выбор действия мастера; он же выстраивает шаги выбранного действия.
	/// </summary>
	internal sealed class SelectActionStepControl : StepControlBase
	{
		private const string Section = "DataModel.UI.Windows.Forms.SelectActionStepControl";

		private readonly RadioButton compareRadioButton = new RadioButton();
		private readonly RadioButton synchronizeRadioButton = new RadioButton();
		private readonly RadioButton saveSnapshotRadioButton = new RadioButton();

		internal SelectActionStepControl()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			this.AddRadioButton(panel, this.compareRadioButton, "compare", "Compare two database structures");
			this.AddRadioButton(panel, this.synchronizeRadioButton, "synchronize", "Synchronize a target database structure with a source");
			this.AddRadioButton(panel, this.saveSnapshotRadioButton, "saveSnapshot", "Save a database snapshot to a file");
			// Radio buttons in one panel exclude each other, so with Compare checked at the start
			// there is always exactly one action chosen.
			this.compareRadioButton.Checked = true;
			this.Controls.Add(panel);
		}

		private void AddRadioButton(FlowLayoutPanel panel, RadioButton radioButton, string key, string text)
		{
			radioButton.Text = Language.CurrentLanguage.GetString(Section, key, text);
			radioButton.AutoSize = true;
			panel.Controls.Add(radioButton);
		}

		internal override string HeaderTitle
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderTitle", "Selecting action"); }
		}

		internal override string HeaderText
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderText", "On this step you need to select what the wizard does."); }
		}

		internal override StepControlButton Buttons
		{
			get { return StepControlButton.Next | StepControlButton.Cancel; }
		}

		/// <summary>
		/// Sets the action first: the steps' constructors read it.
		/// </summary>
		internal override bool ActivateNext()
		{
			WizardContext context = WizardControl.WizardContext;
			// If neither of the first two buttons is checked, the action is Save snapshot.
			context.Action = this.compareRadioButton.Checked ? WizardAction.Compare
				: this.synchronizeRadioButton.Checked ? WizardAction.Synchronize : WizardAction.SaveSnapshot;
			// Steps from an earlier pass are removed first, so going Back to this step and
			// pressing Next again does not add a second set of steps.
			context.RemoveWizardStepsAfterCurrentStep();

			context.InsertWizardStepBeforeFinish(new WizardStep(new SelectDbStepControl(true, true)));
			// A snapshot needs only the source: select it, read it, save it, then finish.
			if (context.Action == WizardAction.SaveSnapshot)
			{
				context.InsertWizardStepBeforeFinish(new WizardStep(new ProgressStepControl(ProgressKind.ReverseSource)));
				context.InsertWizardStepBeforeFinish(new WizardStep(new SaveSnapshotStepControl()));
				return true;
			}

			// The target of a synchronization is a server database only.
			context.InsertWizardStepBeforeFinish(new WizardStep(new SelectDbStepControl(false, context.Action == WizardAction.Compare)));
			// Compare and Synchronize select a source and a target, read both in one progress
			// step, and then show the differences.
			context.InsertWizardStepBeforeFinish(new WizardStep(new ProgressStepControl(ProgressKind.ReverseSourceAndTarget)));
			context.InsertWizardStepBeforeFinish(new WizardStep(new ShowDifferencesStepControl()));
			return true;
		}
	}
}
