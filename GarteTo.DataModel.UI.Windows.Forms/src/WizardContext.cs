/*
 * Holds the state that the wizard's steps share. This includes the ordered step list and the
 * current index, the source and target databases with their file or connection addresses, the sync
 * options, the objects chosen for synchronization, and the progress delegates that steps hand on
 * for later runs. It also keeps recent assembly, snapshot and connection lists, each capped at
 * ten, plus an uncapped server list that can be filled from string collections. Setting the
 * localization replaces the process-wide Language.CurrentLanguage. The .NET 3.5 check is done once
 * and cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using Microsoft.Win32;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.MsSql;
using GarteTo.DotNetVersionChecker.Environment;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Специально сделан без интерфейса, чтобы не плодить сущности
	/// </summary>
	sealed class WizardContext
	{
		#region fields
		private const int SnapshotMaxCount = 10;
		private const int AssemblyMaxCount = 10;
		private const int ConnectionsMaxCount = 10;

		private WizardControl wizardControl;

		private readonly WizardStepCollection wizardStepCollection;

		/// <summary>
		/// -1 means no step has been chosen yet; Restart sets it to 0. CurrentStepControl indexes
		/// the collection with this value, so it must be valid before that property is read.
		/// </summary>
		private int currentStep = -1;

		private Database sourceDatabase;

		private Database targetDatabase;

		private DatabaseSyncOptions syncOptions = new DatabaseSyncOptions();

		private readonly AddressList<AddressAssembly> lastAssemblies = new AddressList<AddressAssembly>(WizardContext.AssemblyMaxCount, true);

		private readonly AddressList<AddressPath> lastSnapshots = new AddressList<AddressPath>(WizardContext.SnapshotMaxCount, true);

		private readonly AddressList<AddressConnection> lastConnections = new AddressList<AddressConnection>(WizardContext.ConnectionsMaxCount, true);

		private readonly List<String> lastServers = new List<String>();

		private readonly List<SynchronizableObject> synchronizableObjects = new List<SynchronizableObject>();

		private bool goingNext = true;

		private AddressPath sourceFileName;

		private AddressConnection sourceConnectionString;

		private AddressPath targetFileName;

		private AddressConnection targetConnectionString;

		private WizardAction action;

		private string synchronizationLog;

		private ReverseProgress sourceReverseDatabase;

		private ReverseProgress targetReverseDatabase;

		private UpdateProgress updateDatabase;

		private WizardMode mode;

		private string sourceFriendlyName = string.Empty;

		private string targetFriendlyName = string.Empty;

		private string localizationFolder;

		private string currentLocalization;

		private bool? dotNet35Installed = null;

		#endregion

		#region properties

		internal WizardContext()
		{
			this.wizardStepCollection = new WizardStepCollection();
		}

		public WizardControl WizardControl
		{
			get
			{
				return this.wizardControl;
			}
			set
			{
				this.wizardControl = value;
			}
		}

		internal WizardStepCollection WizardStepCollection
		{
			get
			{
				return this.wizardStepCollection;
			}
		}

		internal int CurrentStep
		{
			get
			{
				return this.currentStep;
			}
			set
			{
				this.currentStep = value;
			}
		}

		internal StepControlBase CurrentStepControl
		{
			get
			{
				return this.WizardStepCollection[this.CurrentStep].StepControl;
			}
		}

		internal int StepCount
		{
			get
			{
				return this.wizardStepCollection.Count;
			}
		}

		internal Database SourceDatabase
		{
			get
			{
				return this.sourceDatabase;
			}
			set
			{
				this.sourceDatabase = value;
			}
		}

		internal Database TargetDatabase
		{
			get
			{
				return this.targetDatabase;
			}
			set
			{
				this.targetDatabase = value;
			}
		}

		internal DatabaseSyncOptions SyncOptions
		{
			get
			{
				return this.syncOptions;
			}
			set
			{
				this.syncOptions = value;
			}
		}

		public AddressList<AddressAssembly> LastAssemblies
		{
			get
			{
				// Reading this property can change the list, because it adds an entry built from
				// AddressDatabase.Dummy whenever the list reports NeedDummy. LastSnapshots and
				// LastConnections behave the same way.
				if (this.lastAssemblies.NeedDummy)
					this.lastAssemblies.Add(new AddressAssembly(AddressDatabase.Dummy, true));
				
				return this.lastAssemblies;
			}
		}

		public AddressList<AddressPath> LastSnapshots
		{
			get
			{
				if (this.lastSnapshots.NeedDummy)
					this.lastSnapshots.Add(new AddressPath(AddressDatabase.Dummy, true));

				return this.lastSnapshots;
			}
		}

		public AddressList<AddressConnection> LastConnections
		{
			get
			{
				if (this.lastConnections.NeedDummy)
					this.lastConnections.Add(new AddressConnection(AddressDatabase.Dummy));

				return this.lastConnections;
			}
		}

		public List<String> LastServers
		{
			get
			{
				return this.lastServers;
			}
		}

		/// <summary>
		/// Объекты, котоыре надо синхронизировать
		/// </summary>
		internal List<SynchronizableObject> SynchronizableObjects
		{
			// Hands out the live list rather than a copy; steps fill it directly, and
			// ShowScriptsStepControl reads it to decide which objects to synchronize.
			get	{ return this.synchronizableObjects; }
		}

		internal AddressPath SourceFileName
		{
			get
			{
				return this.sourceFileName;
			}
			set
			{
				this.sourceFileName = value;
			}
		}

		internal AddressConnection SourceConnectionString
		{
			get
			{
				return this.sourceConnectionString;
			}
			set
			{
				this.sourceConnectionString = value;
			}
		}

		internal AddressPath TargetFileName
		{
			get
			{
				return this.targetFileName;
			}
			set
			{
				this.targetFileName = value;
			}
		}

		internal AddressConnection TargetConnectionString
		{
			get
			{
				return this.targetConnectionString;
			}
			set
			{
				this.targetConnectionString = value;
			}
		}

		internal WizardAction Action
		{
			get
			{
				return this.action;
			}
			set
			{
				this.action = value;
			}
		}

		internal string SynchronizationLog
		{
			get
			{
				return this.synchronizationLog;
			}
			set
			{
				this.synchronizationLog = value;
			}
		}

		internal ReverseProgress SourceReverseDatabase
		{
			get
			{
				return this.sourceReverseDatabase;
			}
			set
			{
				this.sourceReverseDatabase = value;
			}
		}

		internal ReverseProgress TargetReverseDatabase
		{
			get
			{
				return this.targetReverseDatabase;
			}
			set
			{
				this.targetReverseDatabase = value;
			}
		}

		internal UpdateProgress UpdateDatabase
		{
			get
			{
				return this.updateDatabase;
			}
			set
			{
				this.updateDatabase = value;
			}
		}

		internal WizardMode Mode
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		internal string LocalizationFolder
		{
			get
			{
				return this.localizationFolder;
			}
		}

		public string CurrentLocalization
		{
			get
			{
				return this.currentLocalization;
			}
			set
			{
				this.currentLocalization = value;
			}
		}

		public bool GoingNext
		{
			get { return this.goingNext; }
			set { this.goingNext = value; }
		}

		internal string Operation
		{
			get
			{
				return this.GetOperation();
			}
		}

		public string SourceFriendlyName
		{
			get { return this.sourceFriendlyName; }
			set { this.sourceFriendlyName = value; }
		}

		public string TargetFriendlyName
		{
			get { return this.targetFriendlyName; }
			set { this.targetFriendlyName = value; }
		}

		public bool DotNet35Installed
		{
			get
			{
				// The null state means "not checked yet". The framework check runs on the first
				// read only, and later reads return the cached result.
				if (this.dotNet35Installed == null)
				{
					this.dotNet35Installed = this.CheckDotNet35Installed();
				}

				return (bool)this.dotNet35Installed;
			}
		}

		#endregion

		#region methods

		private string GetOperation()
		{
			switch (this.Action)
			{
				case WizardAction.Compare:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "comparing", @"Comparing two databases.");
				case WizardAction.SaveSnapshot:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "savingSnapshot", @"Saving database snapshot.");
				case WizardAction.Synchronize:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "synchronization", @"Synchronization of two database structures.");
				case WizardAction.Finish:
					// Finish yields an empty description unless at least one step was canceled.
					// Any action not handled by the switch throws.
					if (!this.wizardStepCollection.HasStepsWithStatus(StepStatus.Canceled))
						return string.Empty;
					return Language.CurrentLanguage.GetString(
						"DataModel.UI.Windows.Forms.Common",
						"finish",
						@"Master interrupted work at step:");
				default:
					throw ExceptionBuilder.UnknownObjectExceptions.UnknownEnum(this.Action.ToString());
			}
		}

		internal void InsertWizardStepBeforeFinish(WizardStep step)
		{
			// Inserts just before the last step, keeping the final step at the end. Example: with
			// 5 steps the new step goes to index 4 and the old last step moves to index 5. At
			// least one step must already exist.
			this.wizardStepCollection.Insert(
					this.wizardStepCollection.Count - 1,
					step);
		}

		internal void RemoveWizardStepsAfterCurrentStep()
		{
			// Removes the steps after the current one but keeps the final step. Example: with 7
			// steps and current step 2, index 3 is removed three times, leaving steps 0, 1, 2 and
			// the last one.
			while (this.CurrentStep < this.StepCount - 2)
			{
				this.wizardStepCollection.RemoveAt(this.CurrentStep + 1);
			}
		}

		private static void SetCurrentLanguage(string localizationFolder, string currentLocalization)
		{
			// A null or empty name leaves the current language as it is.
			if (string.IsNullOrEmpty(currentLocalization))
			{
				return;
			}

			string path = Path.Combine(localizationFolder, currentLocalization);
			// If the file exists, a new Language is built from it; if not, the built-in default
			// language is used, so a wrong name falls back without an error.
			if (File.Exists(path))
			{
				LocalizationFile localizationFile = new LocalizationFile();
				localizationFile.Read(path);

				Language language = new Language();
				language.AddLocalizationFile(localizationFile);

				GarteTo.DataModel.Localization.Language.CurrentLanguage = language;
			}
			else
			{
				GarteTo.DataModel.Localization.Language.CurrentLanguage = GarteTo.DataModel.Localization.Language.DefaultLanguage;
			}
		}
		
		public void SetLocalization(string localFolder, string currentLocal)
		{
			// Both values are stored before the language is applied, so the parameterless
			// SetLocalization can apply them again later.
			this.localizationFolder = localFolder;
			this.currentLocalization = currentLocal;
			 
			WizardContext.SetCurrentLanguage(localFolder, currentLocal);
		}

		internal int Restart()
		{
			// Resets the steps for a new run, moves to the first step and returns to normal mode;
			// the caller gets the new index (0).
			this.wizardStepCollection.PrepareForNewWork(false);
			this.currentStep = 0;
			this.mode = WizardMode.Normal;

			return this.currentStep;
		}

		internal void SetLocalization()
		{
			this.SetLocalization(this.localizationFolder, this.CurrentLocalization);
		}

		internal string GetOperationDescription(bool showSource, bool showTarget)
		{
			StringBuilder sb = new StringBuilder();
			if (showSource)
			{
				// Only the source line ends with a newline. With both flags set, the result is two
				// lines, such as "Source database: A" followed by "Target database: B".
				sb.Append(string.Format("{0}: {1}{2}",
				Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "sourceDb", "Source database"),
				this.SourceFriendlyName, Environment.NewLine));
			}
			if (showTarget)
			{
				sb.Append(string.Format("{0}: {1}",
				Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "targetDb", "Target database"),
				this.TargetFriendlyName));
			}

			return sb.ToString();
		}

		private bool CheckDotNet35Installed()
		{
			return FrameworkVersionDetection.IsInstalled(FrameworkVersion.Fx35);
		}

		internal void LoadSnapshots(StringCollection stringCollection)
		{
			// A null collection is ignored. Entries are added in the collection's order, and the
			// same pattern holds for connections, assemblies and servers.
			if (stringCollection == null)
			{
				return;
			}

			foreach (string s in stringCollection)
			{
				this.lastSnapshots.Add(new AddressPath(s, true));
			}
		}

		internal void LoadConnections(StringCollection stringCollection)
		{
			if (stringCollection == null)
			{
				return;
			}

			foreach (string s in stringCollection)
			{
				this.lastConnections.Add(new AddressConnection(s));
			}
		}

		internal void LoadAssemblies(StringCollection stringCollection)
		{
			if (stringCollection == null)
			{
				return;
			}

			foreach (string s in stringCollection)
			{
				this.lastAssemblies.Add(new AddressAssembly(s, true));
			}
		}

		internal void LoadServers(StringCollection stringCollection)
		{
			if (stringCollection == null)
			{
				return;
			}

			foreach (string s in stringCollection)
			{
				this.lastServers.Add(s);
			}
		}
		#endregion
	}
}
