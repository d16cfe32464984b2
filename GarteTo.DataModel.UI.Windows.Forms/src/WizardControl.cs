using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.UI.Windows.Forms.Properties;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// The wizard a host places on its form: a header, the current step and the buttons.
	/// </summary>
	public class WizardControl : UserControl
	{
		private const string Section = "DataModel.UI.Windows.Forms.WizardControl";

		/// <summary>
		/// One context for the whole wizard; the step constructors read it before any control has a parent.
		/// </summary>
		private static readonly WizardContext wizardContext = WizardControl.LoadSettings();

		private readonly Label titleLabel = new Label();
		private readonly Label textLabel = new Label();
		private readonly Label descriptionLabel = new Label();
		private readonly Panel stepPanel = new Panel();
		private readonly Button backButton = new Button();
		private readonly Button nextButton = new Button();
		private readonly Button cancelButton = new Button();
		private readonly Button finishButton = new Button();
		private readonly Button restartButton = new Button();

		public WizardControl()
		{
			WizardControl.WizardContext.WizardControl = this;

			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			this.AddButton(buttons, this.cancelButton, "cancel", "Cancel", this.cancelButton_Click);
			this.AddButton(buttons, this.finishButton, "finish", "Finish", this.finishButton_Click);
			this.AddButton(buttons, this.nextButton, "next", "Next >", this.nextButton_Click);
			this.AddButton(buttons, this.backButton, "back", "< Back", this.backButton_Click);
			this.AddButton(buttons, this.restartButton, "restart", "Restart", this.restartButton_Click);

			TableLayoutPanel header = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, BackColor = Color.White, ColumnCount = 1 };
			this.titleLabel.Font = new Font(this.Font, FontStyle.Bold);
			foreach (Label label in new Label[] { this.titleLabel, this.textLabel, this.descriptionLabel })
			{
				label.AutoSize = true;
				label.MaximumSize = new Size(760, 0);
				header.Controls.Add(label);
			}

			this.stepPanel.Dock = DockStyle.Fill;
			this.stepPanel.Padding = new Padding(5);
			this.Controls.Add(this.stepPanel);
			this.Controls.Add(header);
			this.Controls.Add(buttons);
			this.Size = new Size(800, 600);

			// The context is made once: a wizard made again starts anew with new first and last steps.
			WizardStepCollection steps = WizardControl.WizardContext.WizardStepCollection;
			int firstStep = WizardControl.WizardContext.Restart();
			if (steps.Count == 0)
			{
				steps.Add(new WizardStep(null));
				steps.Add(new WizardStep(null));
			}
			steps[0].StepControl = new SelectActionStepControl();
			steps[1].StepControl = new FinishStepControl();
			this.ShowStep(firstStep);
		}

		internal static WizardContext WizardContext
		{
			get { return WizardControl.wizardContext; }
		}

		/// <summary>
		/// Sets the wizard's language from the localization file name in folder; a missing file
		/// gives the default language. Wizards made afterwards show its texts.
		/// </summary>
		public static void SetLocalization(string folder, string name)
		{
			WizardControl.WizardContext.SetLocalization(folder, name);
		}

		/// <summary>
		/// The context starts with the recent lists kept in the user settings.
		/// </summary>
		private static WizardContext LoadSettings()
		{
			WizardContext context = new WizardContext();
			context.LoadSnapshots(Settings.Default.LastSnapshots);
			context.LoadConnections(Settings.Default.LastConnections);
			context.LoadAssemblies(Settings.Default.LastAssemblies);
			context.LoadServers(Settings.Default.LastServers);
			return context;
		}

		private static StringCollection ToCollection(string[] items)
		{
			StringCollection collection = new StringCollection();
			collection.AddRange(items);
			return collection;
		}

		/// <summary>
		/// When the wizard ends, its recent lists are written back to the user settings.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				WizardContext context = WizardControl.WizardContext;
				Settings.Default.LastSnapshots = WizardControl.ToCollection(context.LastSnapshots.GetStringArray());
				Settings.Default.LastConnections = WizardControl.ToCollection(context.LastConnections.GetStringArray());
				Settings.Default.LastAssemblies = WizardControl.ToCollection(context.LastAssemblies.GetStringArray());
				Settings.Default.LastServers = WizardControl.ToCollection(context.LastServers.ToArray());
				Settings.Default.Save();
			}
			base.Dispose(disposing);
		}

		private void AddButton(FlowLayoutPanel panel, Button button, string key, string text, EventHandler click)
		{
			button.Text = Language.CurrentLanguage.GetString(Section, key, text);
			button.Click += click;
			panel.Controls.Add(button);
		}

		/// <summary>
		/// Shows the step at index, then activates it.
		/// </summary>
		private void ShowStep(int index)
		{
			WizardContext context = WizardControl.WizardContext;
			context.CurrentStep = index;
			StepControlBase step = context.CurrentStepControl;

			this.stepPanel.Controls.Clear();
			step.Dock = DockStyle.Fill;
			this.stepPanel.Controls.Add(step);

			this.titleLabel.Text = step.HeaderTitle;
			this.textLabel.Text = step.HeaderText;
			this.descriptionLabel.Text = step.NeedOperationDescription ? step.OperationDescription : string.Empty;

			StepControlButton buttons = step.Buttons;
			this.backButton.Enabled = (buttons & StepControlButton.Back) != 0 && index > 0;
			this.nextButton.Enabled = (buttons & StepControlButton.Next) != 0;
			this.cancelButton.Enabled = (buttons & StepControlButton.Cancel) != 0;
			this.finishButton.Enabled = (buttons & StepControlButton.Finish) != 0;
			this.restartButton.Enabled = (buttons & StepControlButton.Restart) != 0;

			step.Activate();
		}

		/// <summary>
		/// Moves on when the current step agrees.
		/// </summary>
		internal void GoNext()
		{
			WizardControl.WizardContext.GoingNext = true;
			if (WizardControl.WizardContext.CurrentStepControl.ActivateNext())
			{
				this.ShowStep(WizardControl.WizardContext.CurrentStep + 1);
			}
		}

		internal void GoBack()
		{
			WizardControl.WizardContext.GoingNext = false;
			this.ShowStep(WizardControl.WizardContext.CurrentStep - 1);
		}

		/// <summary>
		/// Marks the current step with status and shows the finish step; confirm asks the user first.
		/// </summary>
		internal void GoToFinishStep(StepStatus status, bool confirm)
		{
			if (confirm && MessageBox.Show(this.FindForm(),
				Language.CurrentLanguage.GetString(Section, "cancelQuestion", "Do you want to interrupt the work?"),
				Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "exclamation", "Exclamation"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			WizardContext context = WizardControl.WizardContext;
			context.WizardStepCollection[context.CurrentStep].Status = status;
			context.GoingNext = true;
			this.ShowStep(context.StepCount - 1);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			this.GoNext();
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			this.GoBack();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			IProgress progress = WizardControl.WizardContext.CurrentStepControl as IProgress;
			if (progress != null && progress.BackgroundWorker.IsBusy)
			{
				progress.BackgroundWorker.CancelAsync();
				return;
			}

			this.GoToFinishStep(StepStatus.Canceled, true);
		}

		private void finishButton_Click(object sender, EventArgs e)
		{
			Form form = this.FindForm();
			if (form != null)
			{
				form.Close();
			}
		}

		private void restartButton_Click(object sender, EventArgs e)
		{
			this.ShowStep(WizardControl.WizardContext.Restart());
		}
	}
}
