/*
 * Implements a wizard step where the user picks where a database comes from: a live server
 * connection, a snapshot file, or an IDataSource found in a separately loaded assembly. The
 * constructor builds a nested control for each available option, adds it to its panel and stores
 * it in the matching radio button's Tag, so the shared CheckedChanged handler can enable only the
 * selected option's inputs. Activate forwards to the nested controls, and ActivateNext validates
 * the selected option and then writes a reverse delegate and a friendly name into the source or
 * target half of WizardControl.WizardContext. The stored delegates ReverseFromServer and
 * ReverseFromSnapshot read the database only when something invokes them with an IProgress.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.Serialization;
using Activator=System.Activator;
using Assembly = System.Reflection.Assembly;
using Control = System.Windows.Forms.Control;
using Type = System.Type;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// Шаг, позволяющий выбрать исходную (целевую) базу данных
    /// </summary>
    internal sealed partial class SelectDbStepControl : StepControlBase
    {
        private const string LocalizationKey = "DataModel.UI.Windows.Forms.SelectDBStepControl";

        /// <summary>
        /// Chooses which half of WizardContext ActivateNext fills and which header text is shown;
        /// it is fixed at construction.
        /// </summary>
        private readonly bool selectSourceDB;
        ConnectToDbControl connectToDbControl;
        LoadSnapshotControl loadSnapshotControl;
        /// <summary>
        /// Stays null when the assembly is not loaded, the step is skipped for it, or no type
        /// implements IDataSource; the linq radio button then stays hidden.
        /// </summary>
        private IDataSource linqToSqlDataSource;
        private Control linqToSqlUserControl;

        /// <summary>
        /// Shorthand that starts with the server-connection option selected.
        /// </summary>
        internal SelectDbStepControl(bool selectSourceDb, bool canLoadFromFile)
            : this(selectSourceDb, canLoadFromFile, true)
        {
        }

        internal SelectDbStepControl(bool selectSourceDb, bool canLoadFromFile, bool firstConnectToDb)
        {
            InitializeComponent();
            selectSourceDB = selectSourceDb;
            
            // Setting Checked here already raises CheckedChanged, but Tag is still null, so the
            // handler returns at once; InitializeControls repeats the sync once Tag is set.
            connectionRadioButton.Checked = firstConnectToDb;
            connectToDbControl = new ConnectToDbControl(selectSourceDb);
            InitializeControls(connectToDbControl, panelConnectDB.Controls, connectionRadioButton);

            snapshotRadioButton.Checked = !firstConnectToDb;
            snapshotRadioButton.Visible = canLoadFromFile;
            // The snapshot control exists only when its option is visible, so loadSnapshotControl
            // can be null and Activate and ReSizeControls check for that.
            loadSnapshotControl = snapshotRadioButton.Visible ? new LoadSnapshotControl(selectSourceDb) : null;
            InitializeControls(loadSnapshotControl, panelSnapshot.Controls, snapshotRadioButton);

            // Runs before ReSizeControls because it decides whether the linq control exists and
            // whose size the others copy.
            CreateLinqToSqlDataSource(selectSourceDb);
            ReSizeControls();
        }

        /// <summary>
        /// Если истинно, то в данный момент идет выборка исходной БД
        /// </summary>
        public bool SelectSourceDB
        {
            get { return selectSourceDB; }
        }

        internal override String HeaderTitle
        {
            get
            {
                if (!selectSourceDB)
                {
                    // The third argument is the fallback text used when the language has no entry
                    // for the key.
                    return Language.CurrentLanguage.GetString(LocalizationKey, "targetHeaderTitle", 
                        "Selecting target database");
                }

                return Language.CurrentLanguage.GetString(LocalizationKey, "sourceHeaderTitle",
                    "Selecting source database");
            }
        }

        internal override String HeaderText
        {
            get
            {
                return Language.CurrentLanguage.GetString(LocalizationKey, "HeaderText", "On this step you need to select database.");
            }
        }

        internal override bool NeedOperationDescription
        {
            get { return true; }
        }

        internal override String OperationDescription
        {
            get
            {
                // Only the target step shows a description; for the source step the text is empty.
                if (selectSourceDB)
                {
                    return String.Empty;
                }

                Debug.Assert(WizardControl.WizardContext != null, "WizardContext != null");
                return WizardControl.WizardContext.GetOperationDescription(true, false);
            }
        }

        #region Управление шагом
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Applies the LocalizationBind entries set up in InitializeComponent, replacing the
            // designer's English texts.
            lp.Localize();
        }

        internal override void Activate()
        {
            connectToDbControl.Activate();
            if (loadSnapshotControl != null)
                loadSnapshotControl.Activate();
            // The plug-in control is activated only when it derives from DataBindedControl; other
            // control types are left untouched.
            if (linqToSqlUserControl is DataBindedControl)
                ((DataBindedControl)linqToSqlUserControl).Activate();
        }

        internal override bool ActivateNext()
        {
            // Only the checked option is validated; if no radio button is checked, valid stays
            // false and the step refuses to advance.
            bool valid = false;
            if (connectionRadioButton.Checked)
                valid = connectToDbControl.IsValidControl();
            else if (snapshotRadioButton.Checked)
                valid = loadSnapshotControl.IsValidControl();
            else if (linqToSqlRadioButton.Checked)
                valid = linqToSqlDataSource.IsAvailable;
            if (!valid)
                return false;

            if (connectionRadioButton.Checked)
            {
                if (selectSourceDB)
                {
                    Debug.Assert(WizardControl.WizardContext != null, "WizardContext != null");
                    // A method group is stored rather than a Database, so the database is read
                    // only when the delegate is called.
                    WizardControl.WizardContext.SourceReverseDatabase = ReverseFromServer;
                    // For a server the friendly name is the full connection string; snapshots use
                    // just the file name, for example "C:\snaps\db.xml" gives "db.xml".
                    WizardControl.WizardContext.SourceFriendlyName = connectToDbControl.ConnectionString.FullConnectionString;
                }
                else
                {
                    Debug.Assert(WizardControl.WizardContext != null, "WizardContext != null");
                    // Only the target side keeps the connection string itself, in addition to the
                    // reverse delegate and name.
                    WizardControl.WizardContext.TargetConnectionString = connectToDbControl.ConnectionString;
                    WizardControl.WizardContext.TargetReverseDatabase = ReverseFromServer;
                    WizardControl.WizardContext.TargetFriendlyName = connectToDbControl.ConnectionString.FullConnectionString;
                }
            }
            else if(snapshotRadioButton.Checked)
            {
                if (selectSourceDB)
                {
                    Debug.Assert(WizardControl.WizardContext != null, "WizardContext != null");
                    WizardControl.WizardContext.SourceReverseDatabase = ReverseFromSnapshot;
                    WizardControl.WizardContext.SourceFriendlyName = Path.GetFileName(
                        loadSnapshotControl.SnapshotFileName);
                }
                else
                {
                    Debug.Assert(WizardControl.WizardContext != null, "WizardContext != null");
                    WizardControl.WizardContext.TargetReverseDatabase = ReverseFromSnapshot;
                    WizardControl.WizardContext.TargetFriendlyName = Path.GetFileName(
                        loadSnapshotControl.SnapshotFileName);
                }
            } else if(linqToSqlRadioButton.Checked)
            {
                if (selectSourceDB)
                {
                    WizardControl.WizardContext.SourceReverseDatabase = linqToSqlDataSource.Reverse;
                    WizardControl.WizardContext.SourceFriendlyName = linqToSqlDataSource.FriendlyName;
                }
                else
                {
                    WizardControl.WizardContext.TargetReverseDatabase = linqToSqlDataSource.Reverse;
                    WizardControl.WizardContext.TargetFriendlyName = linqToSqlDataSource.FriendlyName;
                }
            }

            return true;
        }

        private Database ReverseFromSnapshot(IProgress reverseProgress)
        {
            // The XML read is tried first; if it throws for any reason, the default Read of the
            // same file is tried, and if that also fails a single localized exception replaces
            // both errors.
            reverseProgress.Start(true);
            reverseProgress.Progress(Language.CurrentLanguage.GetString(LocalizationKey, "loadFromSnapshot",
                "Database is loaded from snapshot"), 0); 
            Database newDatabase;
            try
            {
                newDatabase = Database.Read(loadSnapshotControl.SnapshotFileName, SerializationMode.Xml);
            }
            catch
            {
                try
                {
                    newDatabase = Database.Read(loadSnapshotControl.SnapshotFileName);
                }
                catch
                {
                    throw new Exception(Language.CurrentLanguage.GetString(LocalizationKey, "canNotLoadFromSnapshot",
                        "Can't load database from snapshot. Please, make sure file format is correct."));
                }
            }
            reverseProgress.End();
            return newDatabase;
        }

        private Database ReverseFromServer(IProgress reverseProgress)
        {
            reverseProgress.Start(false);
            reverseProgress.Progress(Language.CurrentLanguage.GetString(LocalizationKey, "loadFromServer",
                "Database is loaded from server"), 0); 

            // Progress events from the sync object are relayed into the caller's IProgress, so the
            // wizard sees the reverse's own messages and percentages after the initial
            // zero-percent message.
            DatabaseSync dbSync = DatabaseSyncFactory.NewDatabaseSync();
            dbSync.Progress +=
                delegate(object sender, ProgressEventArgs e)
                {
                    reverseProgress.Progress(e.Action, e.Percent);
                };
            Database newDatabase = dbSync.ReverseDatabase(connectToDbControl.ConnectionString.FullConnectionString);

            reverseProgress.End();
            return newDatabase;
        }


        private void CreateLinqToSqlDataSource(bool selectSourceDb)
        {
            // The linq option is skipped when the context reports no .NET 3.5, and for the target
            // step of a synchronization.
            if (!WizardControl.WizardContext.DotNet35Installed) return;
            if (!selectSourceDb && WizardControl.WizardContext.Action == WizardAction.Synchronize) return;
            AddressAssembly linqToSqlAssemblyResolver = new AddressAssembly(AddressAssembly.LinqToSqlSourceAssemblyFullName, false);
            if (!linqToSqlAssemblyResolver.IsValid()) return;
            Assembly linqToSqlAssembly = linqToSqlAssemblyResolver.Assembly;
            // Only the loaded Assembly is kept; the resolver reference is dropped once it has
            // served its purpose.
            linqToSqlAssemblyResolver = null;
            if (linqToSqlAssembly == null) return;
            var types = linqToSqlAssembly.GetTypes();
            var iDataSourceType = typeof(IDataSource);
            // Every exported or internal type is checked, and each one implementing IDataSource is
            // instantiated through its parameterless constructor. The break leaves only the
            // interface loop, so a later matching type replaces the instance made for an earlier
            // one.
            foreach (var type in types)
            {
                var interfaceTypes = type.GetInterfaces();
                foreach (var interfaceType in interfaceTypes)
                {
                    if (interfaceType != iDataSourceType) continue;
                    linqToSqlDataSource = Activator.CreateInstance(type) as IDataSource;
                    break;
                }
            }
            if (linqToSqlDataSource == null) return;
            linqToSqlUserControl = linqToSqlDataSource.UserControl;
            // The radio button is shown only when the data source supplies a control;
            // InitializeControls then skips a hidden button.
            linqToSqlRadioButton.Visible = linqToSqlUserControl != null;
            InitializeControls(linqToSqlUserControl, panelLinq.Controls, linqToSqlRadioButton);
        }

        private void ReSizeControls()
        {
            // All nested controls end up the same size: with the linq option shown, the connection
            // control takes the linq control's size, say 355×191, and the snapshot control then
            // copies that too.
            if (linqToSqlRadioButton.Visible && (linqToSqlUserControl != null)) 
                connectToDbControl.Size = linqToSqlUserControl.Size;
            if (loadSnapshotControl == null) return;
            loadSnapshotControl.Size = connectToDbControl.Size;
        }

        private static void InitializeControls(Control initControl, Control.ControlCollection container,
            RadioButton radioButton)
        {
            // Returns early for hidden options or missing controls, leaving that radio button's
            // Tag null, which CheckedChangedHelper treats as nothing to update.
            if (!radioButton.Visible || initControl == null) return;
            initControl.Dock = DockStyle.Left;
            radioButton.Tag = initControl;
            // Called after Tag is set so the nested control's inputs match the radio button's
            // initial Checked state.
            CheckedChangedHelper(radioButton);
            container.Add(initControl);
        }

        private static void CheckedChangedHelper(RadioButton radioButton)
        {
            // Ignores hidden buttons and buttons without a control, such as during construction
            // before Tag is assigned.
            if (radioButton == null || radioButton.Tag == null || !radioButton.Visible) return;
            var control = (Control) radioButton.Tag;
            control.Visible = radioButton.Visible;
            // Only the direct children are enabled or disabled, so an unselected option's control
            // stays visible but cannot be edited.
            foreach (Control childControl in control.Controls)
            {
                childControl.Enabled = radioButton.Checked;
            }
        }
        #endregion

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Radio buttons sharing tableLayoutPanel2 raise this for both the newly checked and
            // the unchecked button, so both options' panels are updated on each switch.
            CheckedChangedHelper(sender as RadioButton);
        }
    }
}
