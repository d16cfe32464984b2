/*
 * Shows the SQL needed to bring the target database in line with the source, in a read-only editor
 * with MS SQL highlighting, and lets the user save that text to a file. Activate builds the
 * preview by comparing the two databases from the shared wizard context. ActivateNext does not
 * apply anything itself; it stores RunSynchronize as the context's update delegate so the change
 * can run later under a progress reporter. Both the preview and the real update filter objects
 * through dbSync_SkipSynchronizing against the context's SynchronizableObjects, so both use the
 * same selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.MsSql.Synchronizers;
using QWhale.Editor;
using QWhale.Syntax;
using QWhale.Syntax.Parsers;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	partial class ShowScriptsStepControl : StepControlBase
	{
		#region fields

		/// <summary>
		/// Created fresh by each RunSynchronize call and filled by the dbSync event handlers; it
		/// stays null until the first run, so those handlers depend on RunSynchronize having set
		/// it.
		/// </summary>
		private StringBuilder log;

		internal ShowScriptsStepControl()
		{
			InitializeComponent();
			this.saveScriptsButton.Click += new System.EventHandler(this.saveScriptsButton_Click);
		}

		#endregion

		#region properties

		internal override string HeaderTitle
		{
			get
			{
				return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ShowScriptsStepControl", "HeaderTitle", "Synchronization scripts");
			}
		}

		internal override string HeaderText
		{
			get
			{
				return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ShowScriptsStepControl", "HeaderText", @"On this step you can view script that should be executed to synchronizze database structures.");
			}
		}

		internal override bool NeedOperationDescription
		{
			get
			{
				return true;
			}
		}

		internal override string OperationDescription
		{
			get
			{
				return WizardControl.WizardContext.GetOperationDescription(true, true);
			}
		}

		#endregion

		#region methods

		private void saveScriptsButton_Click(object sender, EventArgs e)
		{
			this.SaveToFile();
		}

		/// <summary>
		/// Отсеиваем объекты, без синхронизации которых база можно считать синхронизованной.
		/// </summary>
		private void dbSync_SkipSynchronizing(object sender, SkipSynchronizingEventArgs e)
		{
			// Each object starts out as skipped and is kept only if its full name matches a
			// selected object. The synchronizer's new object is used, or its old object when the
			// new one is null. Example: with only dbo.Orders selected, an event for dbo.Customers
			// leaves NeedSynchronizing false.
			List<SynchronizableObject> synchronizableObjects = WizardControl.WizardContext.SynchronizableObjects;

			e.NeedSynchronizing = false;

			foreach (SynchronizableObject synObj in synchronizableObjects)
			{
				DatabaseObject dbObj = (DatabaseObject)(e.NewObject ?? e.OldObject);
				string fullName = (synObj.Synchronizer.NewObject ?? synObj.Synchronizer.OldObject).FullName;

				if (dbObj.FullName == fullName)
				{
					e.NeedSynchronizing = true;
					break;
				}
			}
		}

		private void dbSync_DatabaseUpdating(object sender, DatabaseUpdatingEventArgs e)
		{
			// Writes a timestamp as an SQL comment line, so the log is framed by start and end
			// times around the executed scripts.
			this.log.AppendLine("-- " + DateTime.Now);
		}

		private void dbSync_DatabaseUpdated(object sender, EventArgs e)
		{
			this.log.AppendLine("-- " + DateTime.Now);
		}

		private void dbSync_ScriptExecuting(object sender, ScriptExecuteEventArgs e)
		{
			// Records each script's text as it is about to run, so the log lists the statements in
			// execution order.
			this.log.AppendLine(e.Text);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Applies the localization bindings set up in InitializeComponent, such as the save
			// button's text, once the control has loaded.
			this.lp.Localize();
		}

		internal override void Activate()
		{
			// A new DatabaseSync is built on every activation, so handlers from earlier visits do
			// not pile up on a shared instance.
			DatabaseSync dbSync = DatabaseSyncFactory.NewDatabaseSync();

			dbSync.Options = WizardControl.WizardContext.SyncOptions;
			dbSync.SkipSynchronizing += new EventHandler<SkipSynchronizingEventArgs>(this.dbSync_SkipSynchronizing);

			GarteTo.DataModel.MsSql.Synchronizers.DatabaseSynchronizer dbSynchronizer = dbSync.Compare(
				WizardControl.WizardContext.SourceDatabase,
				WizardControl.WizardContext.TargetDatabase);

			StringBuilder sb = new StringBuilder();

			foreach (Script script in dbSynchronizer.Scripts)
			{
				sb.AppendLine(script.GetText());
			}

			this.scriptsText.Text = sb.ToString();
			// Clearing the lexer first means the parser is assigned again even when it is already
			// set, so highlighting is reapplied to the text just loaded.
			this.scriptsText.Lexer = null;
			this.scriptsText.Lexer = mssqlParser;
		}

		internal override bool ActivateNext()
		{
			// Returning true lets the wizard move on; the update itself runs only when the stored
			// delegate is later invoked with a progress object.
			WizardControl.WizardContext.UpdateDatabase = new UpdateProgress(RunSynchronize);
			return true;
		}

		internal void RunSynchronize(IProgress updateProgress) 
		{
			// Each progress event checks the background worker for a cancellation request and sets
			// AbortUpdate, which is how a user cancel reaches the update loop.
			updateProgress.Start(false);

			this.log = new StringBuilder();
			DatabaseSync dbSync = DatabaseSyncFactory.NewDatabaseSync();

			dbSync.Options = WizardControl.WizardContext.SyncOptions;
			dbSync.SkipSynchronizing += new EventHandler<SkipSynchronizingEventArgs>(this.dbSync_SkipSynchronizing);
			dbSync.Progress += delegate(object sender, ProgressEventArgs e)
			{
				if (updateProgress.BackgroundWorker.CancellationPending)
				{
					e.AbortUpdate = true;
				}

				updateProgress.Progress(
					Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ShowScriptsStepControl", "updateProgressText", "object {0} is synchronized successfully"),
					e.Percent);

			};
			dbSync.ScriptExecuting += new EventHandler<ScriptExecuteEventArgs>(this.dbSync_ScriptExecuting);
			dbSync.DatabaseUpdated += new EventHandler<EventArgs>(this.dbSync_DatabaseUpdated);
			dbSync.DatabaseUpdating += new EventHandler<DatabaseUpdatingEventArgs>(this.dbSync_DatabaseUpdating);

			// В явном виде обозначем начало процесса внесения изменений.
			updateProgress.Progress(
				Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ShowScriptsStepControl", "updateProgressText", "object {0} is synchronized successfully"),
				0);

			try
			{
				dbSync.UpdateDatabase(
					WizardControl.WizardContext.SourceDatabase,
					WizardControl.WizardContext.TargetConnectionString.FullConnectionString);

				// Marks the current step as Successful here, or as Failure in the catch block, so
				// later steps can read the outcome from the step collection.
				WizardControl.WizardContext.WizardStepCollection[WizardControl.WizardContext.CurrentStep].Status = StepStatus.Successful;
			}
			catch (Exception exception)
			{
				this.log.AppendLine();
				this.log.AppendLine("-- EXCEPTION:");
				// The exception text is appended to the log before it is rethrown, so the stored
				// log shows where the run stopped.
				this.log.AppendLine(exception.ToString());

				WizardControl.WizardContext.WizardStepCollection[WizardControl.WizardContext.CurrentStep].Status = StepStatus.Failure;

				throw exception;
			}
			finally
			{
				// Runs on success and on failure alike, so the context always gets the log
				// gathered so far and the progress reporter is always ended.
				WizardControl.WizardContext.SynchronizationLog = this.log.ToString();
				updateProgress.End();
			}
		}

		private void SaveToFile()
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.Filter = String.Format("{0} (*.sql)|*.sql|{1} (*.*)|*.*", 
					Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "sqlFiles", "SQL files"),
					Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "allFiles", "All files"));
				saveFileDialog.FilterIndex = 0;

				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					// Saves the preview text shown in the editor, not the execution log.
					File.WriteAllText(saveFileDialog.FileName, scriptsText.Text);
				}
			}
		}

		#endregion

	}
}
