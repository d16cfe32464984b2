/*
 * Shows the wizard's result on its last step: the operation text and, when the work stopped early,
 * the title of the step where it stopped.
 */
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Последний шаг: итог работы и шаг, на котором она была прервана.
	/// </summary>
	internal sealed class FinishStepControl : StepControlBase
	{
		private const string Section = "DataModel.UI.Windows.Forms.FinishStepControl";

		private readonly Label resultLabel = new Label { Dock = DockStyle.Fill };

		internal FinishStepControl()
		{
			this.Controls.Add(this.resultLabel);
		}

		internal override string HeaderTitle
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderTitle", "Finish"); }
		}

		internal override string HeaderText
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderText", "The wizard has finished its work."); }
		}

		internal override StepControlButton Buttons
		{
			get { return StepControlButton.Finish | StepControlButton.Restart; }
		}

		internal override void Activate()
		{
			WizardContext context = WizardControl.WizardContext;
			// Operation is read before Action becomes Finish and again after it. The second
			// reading starts the interruption line; if it is empty but some step failed, a failure
			// prefix is used instead.
			string operation = context.Operation;
			context.Action = WizardAction.Finish;
			string interrupted = context.Operation;
			if (interrupted.Length == 0 && context.WizardStepCollection.HasStepsWithStatus(StepStatus.Failure))
			{
				interrupted = Language.CurrentLanguage.GetString(Section, "failed", "Master failed at step:");
			}

			// This runs only when the line is not empty, and it appends the title of the first
			// step that is not Successful; with steps Successful then Failure, the second step's
			// title is shown.
			for (int i = 0; i < context.StepCount && interrupted.Length > 0; i++)
			{
				if (context.WizardStepCollection[i].Status != StepStatus.Successful)
				{
					interrupted += " " + context.WizardStepCollection[i].HeaderTitle;
					break;
				}
			}

			this.resultLabel.Text = operation + System.Environment.NewLine + interrupted;
		}
	}
}
