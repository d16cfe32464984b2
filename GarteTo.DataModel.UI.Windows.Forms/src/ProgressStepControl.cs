/*
 * Runs a wizard step's long work on a BackgroundWorker and shows its progress on a bar and a
 * label. Activate starts the worker, and DoWork calls the wizard context with this control as its
 * IProgress. Start, Progress and End post reports back to the thread that started the worker. When
 * the work completes, the wizard moves to the next step or to the finish step. The
 * ManualResetEvent is cleared while the work runs and set again when it ends.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Шаг с индикатором: загружает базы данных или обновляет целевую базу в фоновом потоке.
	/// </summary>
	internal sealed class ProgressStepControl : StepControlBase, IProgress
	{
		private const string Section = "DataModel.UI.Windows.Forms.ProgressStepControl";

		private readonly ProgressKind progressKind;
		/// <summary>
		/// The event is created signalled, so waiting on it before any work starts does not block.
		/// </summary>
		private readonly ManualResetEvent manualResetEvent = new ManualResetEvent(true);
		private readonly BackgroundWorker backgroundWorker = new BackgroundWorker();
		private readonly Label progressLabel = new Label { Dock = DockStyle.Top, Height = 40 };
		private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };

		internal ProgressStepControl(ProgressKind progressKind)
		{
			this.progressKind = progressKind;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.progressLabel);
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += this.backgroundWorker_DoWork;
			this.backgroundWorker.ProgressChanged += this.backgroundWorker_ProgressChanged;
			this.backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;
		}

		public ProgressKind ProgressKind
		{
			get { return this.progressKind; }
		}

		public ManualResetEvent ManualResetEvent
		{
			get { return this.manualResetEvent; }
		}

		public BackgroundWorker BackgroundWorker
		{
			get { return this.backgroundWorker; }
		}

		internal override string HeaderTitle
		{
			get
			{
				return this.progressKind == ProgressKind.UpdateTarget
					? Language.CurrentLanguage.GetString(Section, "updateHeaderTitle", "Updating target database")
					: Language.CurrentLanguage.GetString(Section, "reverseHeaderTitle", "Loading databases");
			}
		}

		internal override string HeaderText
		{
			get { return Language.CurrentLanguage.GetString(Section, "HeaderText", "Please wait until the work is done. Cancel interrupts it."); }
		}

		internal override bool NeedOperationDescription
		{
			get { return true; }
		}

		internal override string OperationDescription
		{
			get { return WizardControl.WizardContext.GetOperationDescription(true, this.progressKind != ProgressKind.ReverseSource); }
		}

		internal override StepControlButton Buttons
		{
			get { return StepControlButton.Cancel; }
		}

		/// <summary>
		/// Going back, the step passes on to the one before it; going next, it starts the work.
		/// </summary>
		internal override void Activate()
		{
			if (!WizardControl.WizardContext.GoingNext)
			{
				WizardControl.WizardContext.WizardControl.GoBack();
				return;
			}

			// The event is cleared before the worker starts, so anything waiting on it blocks
			// until RunWorkerCompleted sets it again.
			this.manualResetEvent.Reset();
			this.backgroundWorker.RunWorkerAsync();
		}

		public void Start(bool loadFromFile)
		{
			// A null state leaves the label's text unchanged; among these three methods, only
			// Progress changes it.
			this.backgroundWorker.ReportProgress(0, null);
		}

		public void Progress(string progressText, int progressValue)
		{
			// The value is clamped to the bar's default range of 0 to 100, because
			// ProgressBar.Value rejects anything outside it; 120 shows as 100 and -5 shows as 0.
			this.backgroundWorker.ReportProgress(Math.Max(0, Math.Min(100, progressValue)), progressText);
		}

		public void End()
		{
			this.backgroundWorker.ReportProgress(100, null);
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			WizardContext context = WizardControl.WizardContext;
			// Each kind makes its own calls. ReverseSourceAndTarget reads the source first and
			// then the target, and both report to the same bar.
			if (this.progressKind == ProgressKind.UpdateTarget)
			{
				context.UpdateDatabase(this);
			}
			if (this.progressKind == ProgressKind.ReverseSource || this.progressKind == ProgressKind.ReverseSourceAndTarget)
			{
				context.SourceDatabase = context.SourceReverseDatabase(this);
			}
			if (this.progressKind == ProgressKind.ReverseTarget || this.progressKind == ProgressKind.ReverseSourceAndTarget)
			{
				context.TargetDatabase = context.TargetReverseDatabase(this);
			}
			// DoWork checks CancellationPending itself only here, after the calls return; setting
			// e.Cancel makes the completion report Cancelled.
			e.Cancel = this.backgroundWorker.CancellationPending;
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressBar.Value = e.ProgressPercentage;
			if (e.UserState != null)
			{
				this.progressLabel.Text = (string)e.UserState;
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The event is set first, so anything waiting on it is released however the work
			// ended.
			this.manualResetEvent.Set();
			WizardControl wizardControl = WizardControl.WizardContext.WizardControl;
			// An exception from DoWork arrives here as e.Error and is checked first: it is shown,
			// and the wizard goes to the finish step marked Failure. A cancellation goes there
			// marked Canceled. A run with neither goes on to the next step.
			if (e.Error != null)
			{
				MessageBox.Show(this.FindForm(), e.Error.Message, Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "error", "Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				wizardControl.GoToFinishStep(StepStatus.Failure, false);
			}
			else if (e.Cancelled)
			{
				wizardControl.GoToFinishStep(StepStatus.Canceled, false);
			}
			else
			{
				wizardControl.GoNext();
			}
		}
	}
}
