/*
 * Compares the wizard's source and target databases and shows the result as a grid of rows, where
 * the user picks which objects to synchronize; the selected row's script appears in a read-only
 * SQL editor. Activate runs the compare and rebuilds comparableObjects, which the grid shows
 * through objectsBinding: a database row at index 0, then each non-empty group row followed by its
 * member rows. Checkbox clicks, double clicks and row-header clicks change Checked and IsExpanded
 * on these objects. The filter menu and the toolbar buttons share one FilterSettings value, which
 * SetFilter applies to row visibility. ActivateNext then copies the checked members into the
 * wizard context and chooses which later wizard steps to insert.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using SMO = Microsoft.SqlServer.Management.Smo;

using GarteTo.DataModel.MsSql;
using System.ComponentModel;
using System.Drawing;
using GarteTo.DataModel.MsSql.Synchronizers;
using QWhale.Syntax.Parsers;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal sealed partial class ShowDifferencesStepControl : StepControlBase
    {
        /// <summary>
        /// Section names passed to Language.CurrentLanguage.GetString; each lookup also passes an
        /// English default text.
        /// </summary>
        private const string Common = "DataModel.UI.Windows.Forms.Common";
        private const string ShowDiff = "DataModel.UI.Windows.Forms.ShowDifferencesStepControl";

        /// <summary>
        /// Fixed row-header width; the header column holds the 9 by 9 expand icon drawn in
        /// CellPainting, and RowHeadersWidthChanged puts any other width back to this value.
        /// </summary>
        private const int rowHeadersWidth = 35;

        /// <summary>
        /// Result of the last compare; null when Compare threw, which Activate checks before
        /// touching the grid.
        /// </summary>
        private DatabaseSynchronizer dbSynchronizer;
        /// <summary>
        /// Style given to row 0 in RowPrePaint; it is taken from the grid's
        /// ColumnHeadersDefaultCellStyle in the constructor, so the gray bold settings are made on
        /// that style object.
        /// </summary>
        private DataGridViewCellStyle databaseHeaderStyle;
        private FilterSettings filterSettings;

        private BindingSource objectsBinding = new BindingSource();
        /// <summary>
        /// Rows of the grid in row order: grid row i is item i of this list, which SelectionChanged
        /// and FindGroup rely on by indexing the list directly.
        /// </summary>
        private List<ComparableObject> comparableObjects = new List<ComparableObject>();
       
        internal ShowDifferencesStepControl()
        {
            InitializeComponent();

            // Binding the list first lets the grid generate one column per ComparableObject
            // property, which InitializeColumns then looks up by name.
            objectsBinding.DataSource = comparableObjects;
            objectsDataGridView.DataSource = this.objectsBinding;
            databaseHeaderStyle = objectsDataGridView.ColumnHeadersDefaultCellStyle;
            databaseHeaderStyle.BackColor = Color.Gray;
            databaseHeaderStyle.ForeColor = Color.White;
            databaseHeaderStyle.Font = new Font(objectsDataGridView.Font, FontStyle.Bold);

            this.InitializeColumns();

            this.objectsDataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.objectsDataGridView_CellPainting);
            this.objectsDataGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(this.objectsDataGridView_CellMouseClick);
            this.objectsDataGridView.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.objectsDataGridView_RowPrePaint);
            this.objectsDataGridView.DoubleClick += new EventHandler(this.objectsDataGridView_DoubleClick);
            this.objectsDataGridView.SelectionChanged += new EventHandler(this.objectsDataGridView_SelectionChanged);
            this.objectsDataGridView.RowHeadersWidthChanged += new EventHandler(this.objectsDataGridView_RowHeadersWidthChanged);
            this.objectsDataGridView.CellContentClick += new DataGridViewCellEventHandler(this.objectsDataGridView_CellContentClick);

            this.InitContextMenuAndToolStrip();
        }

        /// <summary>
        /// Sets Checked and repaints that object's cell in the clicked column (the Checked column);
        /// the row is found from the object's position in objectsBinding.
        /// </summary>
        private void CheckInvalidate(ComparableObject obj, bool newValue, DataGridViewCellEventArgs e)
        {
            obj.Checked = newValue;
            objectsDataGridView.InvalidateCell(e.ColumnIndex, objectsBinding.IndexOf(obj));
        }

        /// <summary>
        /// Handles clicks on the Checked checkbox and keeps group and database rows consistent with
        /// their members. Example: in a group of three checked members, unchecking one leaves a
        /// mismatch, so the group is set checked. Unchecking the other two makes all agree, so the
        /// group and database row are set unchecked. The final pass then sets the database row
        /// checked again while any other row is still checked.
        /// </summary>
        private void objectsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row clicks (RowIndex -1) and clicks in other columns are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != objectsDataGridView.Columns["Checked"].Index)
                return;

            ComparableObject current = (ComparableObject)objectsBinding[e.RowIndex];
            this.objectsDataGridView.SuspendLayout();

            // The clicked row is toggled first; the branches below read its new value.
            this.CheckInvalidate(current, !current.Checked, e);
            bool allAgree = true;
            // Group row: every row for which IsMyBoss(current) holds takes the group's new state,
            // and the group's own bosses (the database row, for a group built by AddGroup) are set
            // to the same state.
            if (current.IsGroup)
            {
                foreach (ComparableObject obj in objectsBinding)
                {
                    if (obj.IsMyBoss(current))
                        CheckInvalidate(obj, current.Checked, e);

                    foreach (ComparableObject boss in current.MyBosses)
                    {
                        CheckInvalidate(boss, current.Checked, e);
                    }
                }
            }
            else
            {
                // Member row: allAgree stays true only if every row in the same group, bosses
                // excluded, now has the same Checked value as this one; the loop stops at the
                // first mismatch.
                foreach (ComparableObject obj in objectsBinding)
                {
                    if (!current.IsMyBoss(obj) && current.IsInGroupWith(obj))
                    {
                        allAgree = (current.Checked == obj.Checked);
                        if (!allAgree)
                            break;
                    }
                }

                // When members disagree, the bosses are forced checked, so a group with any
                // checked member stays checked; when all agree, the bosses follow the member.
                foreach (ComparableObject boss in current.MyBosses)
                {
                    CheckInvalidate(boss, allAgree ? current.Checked : true, e);
                }
            }

            // Same rule for the database row at index 0: it keeps its value only if every row
            // matches it, otherwise it is set checked.
            allAgree = true;
            ComparableObject database = (ComparableObject)objectsBinding[0];
            foreach (ComparableObject obj in objectsBinding)
            {
                allAgree = database.Checked == obj.Checked;
                if (!allAgree)
                    break;
            }
            CheckInvalidate(database, allAgree ? database.Checked : true, e);

            this.objectsDataGridView.ResumeLayout();
        }

        /// <summary>
        /// Row 0, the database row, gets the bold gray style; the other rows are colored by kind,
        /// light gray for groups and white for members.
        /// </summary>
        private void objectsDataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            if (e.RowIndex == 0)
            {
                objectsDataGridView.Rows[e.RowIndex].DefaultCellStyle = databaseHeaderStyle;
                return;
            }

            ComparableObject obj = (ComparableObject)objectsBinding[e.RowIndex];
            objectsDataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = obj.IsGroup ? Color.LightGray : Color.White;
        }

        /// <summary>
        /// A left click on the row header (ColumnIndex -1) of an enabled group toggles its
        /// expansion; the row is taken from objectsBinding.Current.
        /// </summary>
        private void objectsDataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex != -1)
                return;

            ComparableObject current = (ComparableObject)objectsBinding.Current;
            // Groups that SetFilter disabled draw no icon and ignore these clicks.
            if (!current.IsGroup || !current.Enabled)
                return;

            this.ExpandGroup(current);
        }

        /// <summary>
        /// Double click expands or collapses a group, or toggles Checked on a member. Unlike the
        /// checkbox click, the member toggle does not update its group or the database row.
        /// </summary>
        private void objectsDataGridView_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is off and selection is by full row, so SelectedRows[0] is the one
            // selected row.
            DataGridViewRow current = objectsDataGridView.SelectedRows[0];

            if (current.Index < 0)
                return;

            ComparableObject obj = (ComparableObject)objectsBinding[current.Index];

            if (obj.IsGroup)
            {
                this.ExpandGroup(obj);
                return;
            }

            obj.Checked = !obj.Checked;
            objectsDataGridView.InvalidateRow(current.Index);
        }

        /// <summary>
        /// Paints row-header cells only. Background and border are painted for each row; enabled
        /// groups also get the expanded or collapsed icon, centered in a 9 by 9 box, and Handled
        /// stops the default header painting. For a 35 by 22 header cell, the icon starts (35-9)/2
        /// = 13 and (22-9)/2 = 6 pixels in, by integer division.
        /// </summary>
        private void objectsDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != -1)
                return;

            ComparableObject obj = (ComparableObject)objectsBinding[e.RowIndex];
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);

            // Member rows and disabled groups fall through to default header painting after the
            // background is drawn.
            if (!obj.IsGroup || !obj.Enabled)
                return;

            Rectangle r = new Rectangle(e.CellBounds.Location.X + (e.CellBounds.Width - 9) / 2,
                e.CellBounds.Location.Y + (e.CellBounds.Height - 9) / 2,
                9, 9);
            e.Graphics.DrawIcon(obj.IsExpanded ? Properties.Resources.Expanded : Properties.Resources.Collapsed, r);
            e.Handled = true;
        }


        /// <summary>
        /// Shows the script of the current row by indexing the list with the row index, which
        /// matches the binding order.
        /// </summary>
        private void objectsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (objectsDataGridView.CurrentRow == null)
                return;

            ComparableObject item = comparableObjects[objectsDataGridView.CurrentRow.Index];

            // Until ActivateNext clears its IsGroup flag, the database row counts as a group here
            // and shows empty text.
            if (item.IsGroup)
            {
                this.scriptsText.Text = String.Empty;
            }
            else if (item.Synchronizer is Synchronizer)
                this.scriptsText.Text = (item.Synchronizer as Synchronizer).ScriptsText;
            else if (item.Synchronizer is DatabaseSynchronizer)
                this.scriptsText.Text = (item.Synchronizer as DatabaseSynchronizer).DatabaseScriptsText;
            else
                this.scriptsText.Text = String.Empty;

            this.scriptsText.Lexer = null;
            this.scriptsText.Lexer = mssqlParser;
        }

        /// <summary>
        /// FindGroup walks up from the selected row to the nearest group row: with a member
        /// selected at row 5 and its group at row 3, row 3 is used. A selection on row 0 finds
        /// nothing, and the click does nothing.
        /// </summary>
        private void expandGroupMenuItem_Click(object sender, EventArgs e)
        {
            int firstIndex = this.FindGroup(objectsDataGridView.SelectedRows[0].Index);
            if (firstIndex != -1 && !((ComparableObject)objectsBinding[firstIndex]).IsExpanded)
            {
                ExpandGroup((ComparableObject)objectsBinding[firstIndex]);
            }
        }

        /// <summary>
        /// Expand and collapse both call ExpandGroup, which toggles, so each item acts only when the
        /// group is in the other state.
        /// </summary>
        private void collapseGroupMenuItem_Click(object sender, EventArgs e)
        {
            int firstIndex = this.FindGroup(objectsDataGridView.SelectedRows[0].Index);
            if (firstIndex != -1 && ((ComparableObject)objectsBinding[firstIndex]).IsExpanded)
            {
                ExpandGroup((ComparableObject)objectsBinding[firstIndex]);
            }
        }

        /// <summary>
        /// Toggles the database row; ExpandGroup passes its new state to every row that reports it
        /// as a boss and switches the menu text between collapse all and expand all.
        /// </summary>
        private void collapseAllMenuItem_Click(object sender, EventArgs e)
        {
            this.ExpandGroup((ComparableObject)objectsBinding[0]);
        }

        /// <summary>
        /// Shared by the menu item and the toolbar button. Both use CheckOnClick, so Checked
        /// already holds the new value when Click is raised; SetFilter then copies the flags back
        /// so the other control matches.
        /// </summary>
        private void identicalFilterMenuItem_Click(object sender, EventArgs e)
        {
            filterSettings.Identical =
                 ((sender is ToolStripMenuItem) ?
                 (sender as ToolStripMenuItem).Checked :
                 (sender as ToolStripButton).Checked);
            this.SetFilter();
        }

        private void differentFilterMenuItem_Click(object sender, EventArgs e)
        {
            filterSettings.Different =
                 ((sender is ToolStripMenuItem) ?
                 (sender as ToolStripMenuItem).Checked :
                 (sender as ToolStripButton).Checked);
            this.SetFilter();
        }

        private void sourceOnlyFilterMenuItem_Click(object sender, EventArgs e)
        {
            filterSettings.SourceOnly =
                 ((sender is ToolStripMenuItem) ?
                 (sender as ToolStripMenuItem).Checked :
                 (sender as ToolStripButton).Checked);
            this.SetFilter();
        }

        private void targetOnlyFilterMenuItem_Click(object sender, EventArgs e)
        {
            filterSettings.TargetOnly =
                 ((sender is ToolStripMenuItem) ?
                 (sender as ToolStripMenuItem).Checked :
                 (sender as ToolStripButton).Checked);
            this.SetFilter();
        }

        /// <summary>
        /// Puts the width back to the fixed value whenever it changes, such as when the header edge
        /// is dragged.
        /// </summary>
        private void objectsDataGridView_RowHeadersWidthChanged(object sender, EventArgs e)
        {
            objectsDataGridView.RowHeadersWidth = rowHeadersWidth;
        }

        /// <summary>
        /// Runs once after the columns were generated from ComparableObject: hides them all, then
        /// shows five by name in a fixed display order. Checked is the only editable column;
        /// Checked (20 pixels) and StatusImage (24 pixels) have fixed widths, and the other three
        /// fill the remaining space.
        /// </summary>
        private void InitializeColumns()
        {
            foreach (DataGridViewColumn c in objectsDataGridView.Columns)
                c.Visible = false;

            objectsDataGridView.RowHeadersWidth = ShowDifferencesStepControl.rowHeadersWidth;

            //Checked column
            this.CustomizeColumn(objectsDataGridView.Columns["Checked"], String.Empty, 0, false, 20);
            //ObjectName
            this.CustomizeColumn(objectsDataGridView.Columns["ObjectName"], Language.CurrentLanguage.GetString(ShowDiff, "ObjectName", "Name"), 1, true, 0);
            //SchemaName column
            this.CustomizeColumn(objectsDataGridView.Columns["SchemaName"], Language.CurrentLanguage.GetString(Common, "schema", "Schema"), 2, true, 0);
            //StatusImage column
            this.CustomizeColumn(objectsDataGridView.Columns["StatusImage"], String.Empty, 3, true, 24);
            //StatusText column
            this.CustomizeColumn(objectsDataGridView.Columns["StatusText"], Language.CurrentLanguage.GetString(Common, "status", "Status"), 4, true, 0);

            objectsDataGridView.AutoGenerateColumns = false;
        }

        /// <summary>
        /// A width of 0 selects Fill sizing, and any other value is a fixed pixel width; for
        /// example, Checked gets 20 pixels while ObjectName fills.
        /// </summary>
        private void CustomizeColumn(DataGridViewColumn column, String headerText, int displayIndex, bool readOnly, int width)
        {
            column.HeaderText = headerText;
            column.DisplayIndex = displayIndex;
            column.ReadOnly = readOnly;
            if (width == 0)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            else
            {
                column.Width = width;
            }
            column.Visible = true;
        }

        /// <summary>
        /// Runs the compare each time the step is shown and refreshes the grid from the rebuilt
        /// list. After a failed compare the wizard has already been sent to the finish step, so
        /// nothing else is done.
        /// </summary>
        internal override void Activate()
        {
            this.LoadComparableObjects();

            if (dbSynchronizer == null)
                return;

            // ResetBindings(false) tells the grid that the list items were replaced while the item
            // type stayed the same.
            objectsBinding.ResetBindings(false);

            objectsDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            // The strip and each item on it get the first open form's back color; nothing is
            // written when the strip already has that color.
            Color formColor = System.Windows.Forms.Application.OpenForms[0].BackColor;
            if (toolStrip.BackColor != formColor)
            {
                toolStrip.BackColor = formColor;
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    item.BackColor = formColor;
                }
            }
        }

        private void LoadComparableObjects()
        {
            // A compare failure shows the message and sends the wizard to the finish step as
            // failed, and leaves no synchronizer, so the list is not rebuilt.
            DatabaseSync dbSync = DatabaseSyncFactory.NewDatabaseSync();
            dbSync.Options = WizardControl.WizardContext.SyncOptions;
            try
            {
                dbSynchronizer = dbSync.Compare(WizardControl.WizardContext.SourceDatabase, WizardControl.WizardContext.TargetDatabase);
            }
            catch (Exception e)
            {
                dbSynchronizer = null;
                System.Windows.Forms.MessageBox.Show(
                    System.Windows.Forms.Application.OpenForms[0],
                    e.Message,
                    Language.CurrentLanguage.GetString(Common, "error", "Error"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                WizardControl.WizardContext.WizardControl.GoToFinishStep(StepStatus.Failure, false);
            }

            if (dbSynchronizer == null)
                return;
            // Order matters: AddDatabaseScripts puts the database row at index 0, and each
            // AddGroup reads comparableObjects[0] as the boss of its group and members and appends
            // the group row before its members, which SetFilter and FindGroup rely on.
            this.comparableObjects.Clear();
            this.AddDatabaseScripts();
            this.AddGroup("tables", "Tables", new Type[] { typeof(Table) });
            this.AddGroup("userDefinedTypes", "User Defined Types", new Type[] { typeof(UserDefinedType), typeof(CLRType) });
            this.AddGroup("userDefinedTableTypes", "User Defined Table Types", new Type[] { typeof(TableTypeSql10) });
            if (WizardControl.WizardContext.SyncOptions.SynchronizePrincipals)
            {
                this.AddGroup("roles", "Roles", new Type[] { typeof(Role) });
                this.AddGroup("users", "Users", new Type[] { typeof(User) });
            }
            this.AddGroup("schemas", "Schemas", new Type[] { typeof(Schema) });
            this.AddGroup("triggers", "Triggers", new Type[] { typeof(Trigger) });
            this.AddGroup("assemblies", "Assemblies", new Type[] { typeof(Assembly) });
            this.AddGroup("constraints", "Constraints", new Type[] { typeof(Constraint), typeof(MsSql.Default), typeof(Rule) });
            this.AddGroup("xmlSchemaCollections", "XML schema collections",
                new Type[] { typeof(MsSql.XmlSchemaCollection) });
            this.AddGroup("synonyms", "Synonyms", new Type[] { typeof(Synonym) });
            this.AddGroup("functions", "Functions", new Type[] { typeof(CLRFunctionBase), typeof(TableValuedFunction),  typeof(ScalarFunction) });
            this.AddGroup("storedProcedures", "Stored procedures", new Type[] { typeof(StoredProcedure) });
            this.AddGroup("views", "Views", new Type[] { typeof(MsSql.View) });
            this.AddGroup("indexes", "Indexes", new Type[] { typeof(Index) });
            this.AddGroup("spatialIndexes", "Spatial indexes", new Type[] { typeof(SpatialIndexSql10) });
            this.AddGroup("xmlIndexes", "XML indexes", new Type[] { typeof(XmlIndex) });
            this.AddGroup("ddlTriggers", "DDL triggers", new Type[] { typeof(DdlTrigger) });

            // Counting runs after every group was added, so it covers all member rows.
            this.ComputeStatistic();
        }

        /// <summary>
        /// Counts member rows by status. Group rows are skipped, including the database row, whose
        /// IsGroup is still set. Statuses other than the four listed are not counted.
        /// </summary>
        private void ComputeStatistic()
        {
            int countIdentical = 0;
            int countDifferent = 0;
            int countSrc = 0;
            int countTarg = 0;

            foreach (ComparableObject obj in comparableObjects)
            {
                if (obj.IsGroup)
                    continue;

                switch (obj.ObjectStatus)
                {
                    case ObjectStatus.Different:
                        countDifferent++;
                        break;
                    case ObjectStatus.Identical:
                        countIdentical++;
                        break;
                    case ObjectStatus.SourceOnly:
                        countSrc++;
                        break;
                    case ObjectStatus.TargetOnly:
                        countTarg++;
                        break;
                }
            }

            // Each label reads like "Different objects: 3." with the localized caption.
            differentLabel.Text = String.Format("{0}: {1}.", Language.CurrentLanguage.GetString(ShowDiff, "differrentObjects", "Different objects"), countDifferent);
            identicalLabel.Text = String.Format("{0}: {1}.", Language.CurrentLanguage.GetString(ShowDiff, "identicalObjects", "Identical objects"), countIdentical);
            targetOnlyLabel.Text = String.Format("{0}: {1}.", Language.CurrentLanguage.GetString(ShowDiff, "targetOnlyObjects", "Objects to be removed"), countTarg);
            sourceOnlyLabel.Text = String.Format("{0}: {1}.", Language.CurrentLanguage.GetString(ShowDiff, "sourceOnlyObjects", "New objects"), countSrc);
        }

        internal override String HeaderTitle
        {
            get
            {
                return Language.CurrentLanguage.GetString(ShowDiff, "HeaderTitle", "Databases comparison");
            }
        }

        internal override String HeaderText
        {
            get
            {
                return Language.CurrentLanguage.GetString(ShowDiff, "HeaderText", "On this step you can see differencies between selected databases. You can also select object to be synchronized.");
            }
        }

        internal override Boolean NeedOperationDescription
        {
            get
            {
                return true;
            }
        }

        internal override String OperationDescription
        {
            get
            {
                return WizardControl.WizardContext.GetOperationDescription(true, true);
            }
        }

        /// <summary>
        /// Builds the wizard context's list of objects to synchronize from the checked member rows
        /// and rebuilds the steps after this one. An empty list leaves the context and the steps
        /// unchanged and returns true.
        /// </summary>
        internal override bool ActivateNext()
        {
            // The database row stops counting as a group here so the loop below can consider it;
            // the flag stays cleared afterwards.
            if (comparableObjects.Count > 0)
                comparableObjects[0].IsGroup = false;
            else
                return true;

            List<SynchronizableObject> synchronizableObjects = WizardControl.WizardContext.SynchronizableObjects;
            synchronizableObjects.Clear();

            bool oneObjectChecked = false;
            bool areEqual = true;
            foreach (ComparableObject obj in comparableObjects)
            {
                if (!obj.Checked || obj.IsGroup)
                    continue;

                // The database row adds no SynchronizableObject; it counts as a checked change
                // only when its database script text is non-empty.
                if (obj.Synchronizer is DatabaseSynchronizer)
                {
                    if ((obj.Synchronizer as DatabaseSynchronizer).DatabaseScriptsText.Length > 0)
                    {
                        oneObjectChecked = true;
                        areEqual = false;
                    }
                }
                else
                {
                    // Every other checked member is added, identical ones too; areEqual drops to
                    // false only for a non-identical one.
                    synchronizableObjects.Add(new SynchronizableObject(obj.ObjectName, obj.SchemaName,
                        (Synchronizer)obj.Synchronizer));
                    oneObjectChecked = true;
                    if (obj.ObjectStatus != ObjectStatus.Identical)
                        areEqual = false;
                }
            }

            // Removing the later steps first means a repeated call rebuilds them instead of adding
            // a second set.
            WizardControl.WizardContext.RemoveWizardStepsAfterCurrentStep();

            // Example: if only identical members are checked, oneObjectChecked is true but
            // areEqual stays true, so no step is inserted. A checked different member adds the
            // scripts step, plus the progress and update-log steps when the action is Synchronize.
            if (oneObjectChecked && !areEqual)
            {
                WizardControl.WizardContext.InsertWizardStepBeforeFinish(new WizardStep(new ShowScriptsStepControl()));
                if (WizardControl.WizardContext.Action == WizardAction.Synchronize)
                {
                    WizardControl.WizardContext.InsertWizardStepBeforeFinish(new WizardStep(new ProgressStepControl(ProgressKind.UpdateTarget)));
                    WizardControl.WizardContext.InsertWizardStepBeforeFinish(new WizardStep(new UpdateLogStepControl()));
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the database row at index 0: a checked, enabled group row whose FilterPassed is
        /// true and which holds the database synchronizer. Its status starts as Identical, and
        /// AddGroup turns it Different when any member differs.
        /// </summary>
        private void AddDatabaseScripts()
        {
            ComparableObject database = new ComparableObject();
            database.ObjectName = Language.CurrentLanguage.GetString(Common, "database", "Database");
            database.ObjectStatus = ObjectStatus.Identical;
            database.Checked = true;
            database.IsGroup = true;
            database.Enabled = true;
            database.Synchronizer = dbSynchronizer;
            database.FilterPassed = true;
            comparableObjects.Insert(0, database);
        }

        /// <summary>
        /// Adds one group row followed by member rows for the synchronizers whose object type
        /// derives from one of the group's types; members are checked by default. Each object is
        /// read from NewObject, or from OldObject when NewObject is null. Example: three tables
        /// found give a group caption like "Tables (3 objects)"; none found removes the group row
        /// again.
        /// </summary>
        private void AddGroup(string groupNameString, string groupNameDefault, params Type[] groupTypes)
        {
            ComparableObject group = new ComparableObject(Language.CurrentLanguage.GetString(Common, groupNameString, groupNameDefault));

            foreach (Type type in groupTypes)
            {
                group.GroupTypes.Add(type);
            }
            // Index 0 is the database row added by AddDatabaseScripts, so that row must exist
            // before any group is added.
            group.MyBosses.Add(comparableObjects[0]);
            group.ObjectStatus = ObjectStatus.Identical;
            group.SchemaName = string.Empty;
            comparableObjects.Add(group);

            int i = 0;
            foreach (Synchronizer synchronizer in dbSynchronizer.Synchronizers)
            {
                DatabaseObject databaseObject = (DatabaseObject)(synchronizer.NewObject  ?? synchronizer.OldObject);
                foreach (Type type in group.GroupTypes)
                {
                    if (!TypeUtils.IsDerived(databaseObject.GetType(), type))
                        continue;

                    ComparableObject item = new ComparableObject();
                    item.ObjectName = databaseObject.Name;
                    if (databaseObject is ISchemaObject)
                    {
                        item.SchemaName = (databaseObject as ISchemaObject).Schema.Name;
                    }

                    item.ObjectStatus = GetObjectStatus(synchronizer.State, synchronizer.Action);
                    item.MyBosses.Add(comparableObjects[0]);
                    item.MyBosses.Add(group);
                    // A changed member marks both its bosses, the group and the database row, as
                    // Different; nothing here sets them back to Identical.
                    if (item.ObjectStatus != ObjectStatus.Identical && item.ObjectStatus != ObjectStatus.None)
                    {
                        foreach (ComparableObject boss in item.MyBosses)
                        {
                            boss.ObjectStatus = ObjectStatus.Different;
                        }
                    }
                    item.Checked = true;
                    item.IsGroup = false;
                    item.Synchronizer = synchronizer;
                    comparableObjects.Add(item);
                    // i counts the member rows added for this group and becomes the number in the
                    // group's caption.
                    ++i;
                }
            }

            if (i > 0)
            {
                group.ObjectName = String.Format("{0} ({1} {2})", group.ObjectName, i, Language.CurrentLanguage.GetString(ShowDiff, "ofObjects", "objects"));
            }
            else
            {
                comparableObjects.Remove(group);
            }
        }

        /// <summary>
        /// Maps a synchronizer's state and action to a row status. The tests run in order, so
        /// Different wins: state NewObjectOnly together with action UpdateOld gives Different, not
        /// SourceOnly. Anything matching none of the tests is Identical.
        /// </summary>
        private ObjectStatus GetObjectStatus(SynchronizerState state, SynchronizerAction action)
        {
            ObjectStatus retVal;
            if (state == SynchronizerState.OldNewObjectsDiff || state == SynchronizerState.SynchronizersDiff ||
                action == SynchronizerAction.UpdateOld || action == SynchronizerAction.UpdateNew)
            {
                retVal = ObjectStatus.Different;
            }
            else if (state == SynchronizerState.NewObjectOnly || action == SynchronizerAction.AddOld)
            {
                retVal = ObjectStatus.SourceOnly;
            }
            else if (state == SynchronizerState.OldObjectOnly || action == SynchronizerAction.DeleteOld)
            {
                retVal = ObjectStatus.TargetOnly;
            }
            else
            {
                retVal = ObjectStatus.Identical;
            }
            return retVal;
        }

        /// <summary>
        /// Builds the grid's context menu: an expand/collapse-all item, collapse and expand group
        /// items, and a Filter submenu with one check item per status. ExpandGroup and SetFilter
        /// find these items later by their names "expand", "filter" and the four filter names. Each
        /// filter item and its toolbar button share one click handler.
        /// </summary>
        private void InitContextMenuAndToolStrip()
        {
            ToolStripMenuItem filterItem;
            // The item starts with the collapse-all text, which GetTextForMenuExpand returns for
            // an expanded state; ExpandGroup rewrites it on each toggle of the database row.
            filterItem = new ToolStripMenuItem(GetTextForMenuExpand(true));
            filterItem.Name = "expand";
            filterItem.Click += new System.EventHandler(this.collapseAllMenuItem_Click);
            gridContextMenu.Items.Add(filterItem);
            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "collapseGroup", "Collapse group"));
            filterItem.Click += new EventHandler(this.collapseGroupMenuItem_Click);
            gridContextMenu.Items.Add(filterItem);
            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "expandGroup", "Expand group"));
            filterItem.Click += new EventHandler(this.expandGroupMenuItem_Click);
            gridContextMenu.Items.Add(filterItem);

            gridContextMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem filterMenu = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "filter", "Filter"));
            filterMenu.Name = "filter";
            gridContextMenu.Items.Add(filterMenu);

            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "identicalObjects", "Identical objects"));
            filterItem.CheckOnClick = true;
            filterSettings.Identical = true;
            filterItem.Checked = filterSettings.Identical;
            filterItem.Image = Properties.Resources.Identical;
            filterItem.Click += new EventHandler(this.identicalFilterMenuItem_Click);
            filterItem.Name = "identicalObjects";
            filterMenu.DropDownItems.Add(filterItem);
            this.identicalToolStripButton.ToolTipText = filterItem.Text;
            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "differrentObjects", "Different objects"));
            filterItem.CheckOnClick = true;
            filterSettings.Different = true;
            filterItem.Checked = filterSettings.Different;
            filterItem.Image = Properties.Resources.Different;
            filterItem.Click += new EventHandler(this.differentFilterMenuItem_Click);
            filterItem.Name = "differrentObjects";
            filterMenu.DropDownItems.Add(filterItem);
            this.differentToolStripButton.ToolTipText = filterItem.Text;
            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "sourceOnlyObjects", "New objects"));
            filterItem.CheckOnClick = true;
            filterSettings.SourceOnly = true;
            filterItem.Checked = filterSettings.SourceOnly;
            filterItem.Image = Properties.Resources.SourceOnly;
            filterItem.Click += new EventHandler(this.sourceOnlyFilterMenuItem_Click);
            filterItem.Name = "sourceOnlyObjects";
            filterMenu.DropDownItems.Add(filterItem);
            this.newToolStripButton.ToolTipText = filterItem.Text;
            filterItem = new ToolStripMenuItem(Language.CurrentLanguage.GetString(ShowDiff, "targetOnlyObjects", "Objects to be removed"));
            filterItem.CheckOnClick = true;
            filterSettings.TargetOnly = true;
            filterItem.Checked = filterSettings.TargetOnly;
            filterItem.Image = Properties.Resources.TargetOnly;
            filterItem.Click += new EventHandler(this.targetOnlyFilterMenuItem_Click);
            filterItem.Name = "targetOnlyObjects";
            filterMenu.DropDownItems.Add(filterItem);
            this.deleteToolStripButton.Text = filterItem.Text;

            this.identicalToolStripButton.Click += new System.EventHandler(this.identicalFilterMenuItem_Click);
            this.differentToolStripButton.Click += new System.EventHandler(this.differentFilterMenuItem_Click);
            this.newToolStripButton.Click += new System.EventHandler(this.sourceOnlyFilterMenuItem_Click);
            this.deleteToolStripButton.Click += new System.EventHandler(this.targetOnlyFilterMenuItem_Click);
        }

        /// <summary>
        /// Returns the text for the action the item will perform: collapse all when the tree is
        /// expanded, expand all when it is not.
        /// </summary>
        private static string GetTextForMenuExpand(bool expand)
        {
            return expand
                ? Language.CurrentLanguage.GetString(ShowDiff, "collapseAll", "Collapse all")
                : Language.CurrentLanguage.GetString(ShowDiff, "expandAll", "Expand all");
        }

        /// <summary>
        /// Toggles the expansion of a group row and applies it to every row that reports the group
        /// as a boss. Member rows are shown only if they are expanded and pass the filter. Group
        /// rows under a toggled database row take its state but stay visible; only their icons are
        /// repainted.
        /// </summary>
        private void ExpandGroup(ComparableObject item)
        {
            int rowIndex = this.objectsBinding.IndexOf(item);
            // The toggled row becomes current first because the grid cannot hide the current row;
            // only member rows are hidden below, so this row stays visible.
            this.objectsDataGridView.CurrentCell = this.objectsDataGridView.Rows[rowIndex].Cells[0];
            item.IsExpanded = !item.IsExpanded;
            this.objectsDataGridView.InvalidateCell(-1, rowIndex);

            // Within this code only the database row has no bosses, so only its toggle changes the
            // collapse-all/expand-all menu text.
            if (item.MyBosses.Count == 0)
                this.gridContextMenu.Items["expand"].Text = GetTextForMenuExpand(item.IsExpanded);

            this.objectsDataGridView.SuspendLayout();
            foreach (ComparableObject obj in objectsBinding)
            {
                if (obj.IsMyBoss(item))
                {
                    rowIndex = this.objectsBinding.IndexOf(obj);

                    obj.IsExpanded = item.IsExpanded;

                    if (obj.IsGroup)
                    {
                        this.objectsDataGridView.InvalidateCell(-1, rowIndex);
                        continue;
                    }

                    this.objectsDataGridView.Rows[rowIndex].Visible = obj.IsExpanded && obj.FilterPassed;
                }
            }
            this.objectsDataGridView.ResumeLayout();
            this.objectsDataGridView.Refresh();
        }

        /// <summary>
        /// Returns the index of the nearest group row at or above rowIndex, or -1. Index 0 is not
        /// checked, so the database row is not returned; with rowIndex 0 the loop does not run.
        /// </summary>
        private int FindGroup(int rowIndex)
        {
            for (int i = rowIndex; i > 0; --i)
                if (comparableObjects[i].IsGroup)
                    return i;

            return -1;
        }

        /// <summary>
        /// Applies filterSettings to the member rows and brings the toolbar buttons and menu check
        /// marks into line with it.
        /// </summary>
        private void SetFilter()
        {
            // Row 0 becomes current first because the grid cannot hide the current row; the loop
            // below starts at row 1, so row 0 stays visible.
            this.objectsDataGridView.CurrentCell = this.objectsDataGridView.Rows[0].Cells[0];
            this.objectsDataGridView.SuspendLayout();
            bool groupExpanded = true;
            ComparableObject previous = null;
            ComparableObject group = null;

            // Groups come before their members, so groupExpanded holds the expanded state of the
            // last group seen.
            for (int i = 1; i < this.objectsDataGridView.Rows.Count; i++)
            {
                ComparableObject obj = (ComparableObject)this.objectsBinding[i];
                if (!obj.IsGroup)
                {
                    // A status outside the four cases leaves FilterPassed as it was.
                    switch (obj.ObjectStatus)
                    {
                        case ObjectStatus.Different:
                            obj.FilterPassed = filterSettings.Different;
                            break;
                        case ObjectStatus.Identical:
                            obj.FilterPassed = filterSettings.Identical;
                            break;
                        case ObjectStatus.SourceOnly:
                            obj.FilterPassed = filterSettings.SourceOnly;
                            break;
                        case ObjectStatus.TargetOnly:
                            obj.FilterPassed = filterSettings.TargetOnly;
                            break;
                    }
                    // A member is visible only when its status passes and its group is expanded;
                    // with only Different selected, an identical member in an expanded group is
                    // hidden.
                    this.objectsDataGridView.Rows[i].Visible = (obj.FilterPassed && groupExpanded);
                }
                else
                {
                    group = obj;
                    groupExpanded = obj.IsExpanded;
                    obj.Enabled = true;
                    // previous is the last row seen whose FilterPassed is true. If it is still a
                    // group when the next group starts, no member after that earlier group became
                    // previous, so the earlier group is disabled and loses its icon and header
                    // clicks.
                    if (previous != null && previous.IsGroup)
                        previous.Enabled = false;
                }
                if (obj.FilterPassed)
                    previous = obj;
            }
            // The last group gets the same test after the loop, since no later group row follows
            // it.
            if (group != null)
                group.Enabled = group != previous;
            this.objectsDataGridView.ResumeLayout();
            this.objectsDataGridView.Refresh();
            // Both controls of each pair are set here, since a click changes only the one that was
            // clicked.
            this.identicalToolStripButton.Checked = this.filterSettings.Identical;
            this.differentToolStripButton.Checked = this.filterSettings.Different;
            this.newToolStripButton.Checked = this.filterSettings.SourceOnly;
            this.deleteToolStripButton.Checked = this.filterSettings.TargetOnly;
            ToolStripItemCollection items = (this.gridContextMenu.Items["filter"] as ToolStripMenuItem).DropDownItems;
            (items["identicalObjects"] as ToolStripMenuItem).Checked = this.filterSettings.Identical;
            (items["differrentObjects"] as ToolStripMenuItem).Checked = this.filterSettings.Different;
            (items["sourceOnlyObjects"] as ToolStripMenuItem).Checked = this.filterSettings.SourceOnly;
            (items["targetOnlyObjects"] as ToolStripMenuItem).Checked = this.filterSettings.TargetOnly;
        }

        /// <summary>
        /// One show flag per ObjectStatus, read by SetFilter. A default struct has all four false,
        /// so InitContextMenuAndToolStrip sets each to true to match the designer's checked toolbar
        /// buttons.
        /// </summary>
        private struct FilterSettings
        {
            internal Boolean Identical;
            internal Boolean Different;
            internal Boolean SourceOnly;
            internal Boolean TargetOnly;
        }
    }
}
