/*
 * Drives the whole wizard through WizardDriver, clicking buttons, waiting for step titles and
 * reading the controls and messages of the current step. Helpers build a small sample database
 * model and write it to temporary snapshot files that are added to WizardContext.LastSnapshots, so
 * a test can pick them by file name from the wizard's recent list. Each test walks one path:
 * comparing two snapshots, saving snapshots, synchronizing into a live server, cancelling,
 * persisting recent lists, loading localized texts and reading a Linq To Sql model. Server-backed
 * tests share the SqlServerFixture and its connection strings.
 */
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.UI.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the xUnit collection "server" share one fixture instance and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("server")]
    public class WizardTests
    {
        private readonly SqlServerFixture server;

        public WizardTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Every column is a non-nullable int in schema dbo, so two tables built alike compare as
        /// identical.
        /// </summary>
        internal static Table NewTable(string name, params string[] columns)
        {
            Table table = new Table { Name = name, SchemaName = "dbo" };
            table.Columns.AddRange(columns.Select(c => new Column { Name = c, DataType = "int", Nullable = false }));
            return table;
        }

        /// <summary>
        /// Four objects in all (two tables, a primary key and a view), which is the count the save
        /// test reads back.
        /// </summary>
        internal static Database Sample()
        {
            Database db = new Database { Name = "Sample" };
            db.Objects.Add(NewTable("Orders", "Id", "CustomerId"));
            db.Objects.Add(NewTable("Customers", "Id", "Rank"));
            db.Objects.Add(new Constraint { Name = "PK_Orders", SchemaName = "dbo", TableName = "Orders", Columns = { "Id" } });
            db.Objects.Add(new GarteTo.DataModel.MsSql.View { Name = "V", SchemaName = "dbo", Definition = "CREATE VIEW [dbo].[V] AS SELECT 1 AS A" });
            return db;
        }

        /// <summary>
        /// Adding the file to the recent snapshots is what lets the wizard offer it by file name,
        /// and the random name keeps runs apart.
        /// </summary>
        internal static string WriteSnapshot(Database db, string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
            db.Write(path);
            WizardControl.WizardContext.LastSnapshots.Add(new AddressPath(path, true));
            return path;
        }

        [Fact]
        public void CompareTwoSnapshots()
        {
            // The target drops Orders and gains Gone, so the comparison shows Orders as New and
            // Gone as Delete while the rest match.
            Database target = Sample();
            target.Objects.RemoveAt(0);
            target.Objects.Add(NewTable("Gone", "Id"));
            string source = Path.GetFileName(WriteSnapshot(Sample(), ".xml"));
            string targetFile = Path.GetFileName(WriteSnapshot(target, ".xml"));
            // Registered and then deleted, so choosing it makes the source step report a missing
            // file and stay where it is.
            string missing = WriteSnapshot(target, ".xml");
            File.Delete(missing);
            string empty = Path.GetFileName(WriteSnapshot(new Database { Name = "Empty" }, ".xml"));

            WizardDriver.Run(w =>
            {
                w.Click("Next >");
                w.WaitFor("Selecting source database");
                w.ChooseSnapshot(Path.GetFileName(missing));
                w.Pump(500);
                Assert.Equal("Selecting source database", w.Title);
                // The message starts with its icon kind and carries the full path on a second line
                // after a space.
                Assert.Equal("Exclamation: Datbase snapshot is not found:" + System.Environment.NewLine + " " + missing, w.Messages.Single());
                // Cleared so that the Assert.Empty further down sees only messages raised after
                // this point.
                w.Messages.Clear();
                w.Choose(source);
                w.Click("Next >");
                w.WaitFor("Selecting target database");
                w.ChooseSnapshot(targetFile);
                w.WaitFor("Databases comparison");
                w.Pump(300);
                Assert.Empty(w.Messages);

                DataGridView grid = WizardDriver.All<DataGridView>(w.Step).Single();
                // Each row is flattened to name|status so the whole tree can be checked in one
                // assertion.
                string[] rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ObjectName"].Value + "|" + r.Cells["StatusText"].Value).ToArray();
                // Group rows carry counts of the union of both sides: the three tables here are
                // Orders, Customers and Gone.
                Assert.Equal(new[] { "Database|Different", "Tables (3 objects)|Different", "Orders|New", "Customers|Identical", "Gone|Delete",
                    "Constraints (1 objects)|Identical", "PK_Orders|Identical", "Views (1 objects)|Identical", "V|Identical" }, rows);
                Assert.Contains("New objects: 1.", WizardDriver.All<StatusStrip>(w.Step).Single().Items.Cast<ToolStripItem>().Select(i => i.Text));

                // Row 2 is Orders, and selecting it fills the script editor with that object's
                // CREATE text.
                grid.CurrentCell = grid.Rows[2].Cells["ObjectName"];
                Assert.StartsWith("CREATE TABLE [dbo].[Orders]", WizardDriver.All<QWhale.Editor.SyntaxEdit>(w.Step).Single().Text);
                // A click on a row's name leaves its check; one on its check box clears it.
                MethodInfo click = typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic);
                // OnCellContentClick is protected, so it is called through reflection to act like
                // a click; row 4 is Gone.
                click.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["ObjectName"].Index, 4) });
                Assert.Equal(true, grid.Rows[4].Cells["Checked"].Value);
                click.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["Checked"].Index, 4) });
                Assert.Equal(false, grid.Rows[4].Cells["Checked"].Value);

                w.Click("Next >");
                w.WaitFor("Synchronization scripts");
                string script = WizardDriver.All<QWhale.Editor.SyntaxEdit>(w.Step).Single().Text;
                // Gone was unchecked above, so the script leaves out its DROP while keeping the
                // CREATE for Orders.
                Assert.DoesNotContain("DROP TABLE [dbo].[Gone]", script);
                Assert.Contains("CREATE TABLE [dbo].[Orders]", script);
                w.Click("Next >");
                w.WaitFor("Finish");
                Assert.StartsWith("Comparing two databases.", WizardDriver.All<Label>(w.Step).Single().Text);

                // Two empty databases: the grid holds the database row alone, and a filter still works.
                w.Click("Restart");
                w.WaitFor("Selecting action");
                w.Click("Next >");
                w.WaitFor("Selecting source database");
                w.ChooseSnapshot(empty);
                w.WaitFor("Selecting target database");
                w.ChooseSnapshot(empty);
                w.WaitFor("Databases comparison");
                // A StatusStrip is also a ToolStrip, so it is excluded to reach the grid's tool
                // bar, whose first button is the filter.
                ToolStripButton filter = WizardDriver.All<ToolStrip>(w.Step).First(s => !(s is StatusStrip)).Items.OfType<ToolStripButton>().First();
                filter.PerformClick();
                Assert.False(filter.Checked);
            });
        }

        [Fact]
        public void SaveSnapshotsInBothFormatsAndRestart()
        {
            string source = Path.GetFileName(WriteSnapshot(Sample(), ".xml"));
            // GetTempFileName creates a file as a side effect and is called here only to get the
            // temp folder.
            string folder = Path.GetDirectoryName(Path.GetTempFileName());
            // One binary .dbsnap path and one .xml path, saved in turn by two passes through the
            // wizard.
            string[] saved = { Path.Combine(folder, Path.GetRandomFileName() + ".dbsnap"), Path.Combine(folder, Path.GetRandomFileName() + ".xml") };

            WizardDriver.Run(w =>
            {
                foreach (string path in saved)
                {
                    // Restart leads back to the action step, so the save action is chosen again on
                    // each pass.
                    w.Check("Save a database snapshot to a file");
                    w.Click("Next >");
                    w.WaitFor("Selecting source database");
                    w.ChooseSnapshot(source);
                    w.WaitFor("Saving database snapshot to a file");
                    WizardDriver.All<TextBox>(w.Step).Single().Text = path;
                    w.Click("Next >");
                    w.WaitFor("Finish");
                    Assert.StartsWith("Saving database snapshot.", WizardDriver.All<Label>(w.Step).Single().Text);
                    w.Click("Restart");
                    w.WaitFor("Selecting action");
                }
            });

            // Both saved files must read back in their own format with the sample's four objects.
            Assert.Equal(4, Database.Read(saved[0], GarteTo.DataModel.Serialization.SerializationMode.Binary).Objects.Count);
            Assert.Equal(4, Database.Read(saved[1], GarteTo.DataModel.Serialization.SerializationMode.Xml).Objects.Count);
            // The recent list puts the newest first, so the two saved paths appear in reverse
            // order of saving.
            Assert.Equal(saved.Reverse(), WizardControl.WizardContext.LastSnapshots.GetStringArray().Take(2));
        }

        [Fact]
        public void SynchronizeIntoTheServerAfterAWrongPassword()
        {
            // Creates the empty database that the synchronization will fill, using a connection to
            // master.
            using (var connection = new System.Data.SqlClient.SqlConnection(this.server.ConnectionString("master")))
            {
                connection.Open();
                new System.Data.SqlClient.SqlCommand("CREATE DATABASE WizardTarget", connection).ExecuteNonQuery();
            }
            WizardControl.WizardContext.LastConnections.Add(new AddressConnection(this.server.ConnectionString("Shop")));
            // A second recent entry with a wrong password gives the target step a connection that
            // fails to log in.
            WizardControl.WizardContext.LastConnections.Add(new AddressConnection(this.server.ConnectionString("Nowhere", "wrong")));

            WizardDriver.Run(w =>
            {
                w.Check("Synchronize a target database structure with a source");
                w.Click("Next >");
                w.WaitFor("Selecting source database");
                w.Choose("Database: Shop");
                w.Click("Next >");
                w.WaitFor("Selecting target database");
                w.Choose("Database: Nowhere");
                w.Click("Next >");
                // The failed login keeps the wizard on the target step and reports the server's
                // error text.
                w.Pump(500);
                Assert.Equal("Selecting target database", w.Title);
                Assert.Contains(w.Messages, m => m.StartsWith("Failed to connect to a database: Login failed for user 'tester'."));
                // The target is a new entry at the top of the list the source step shares.
                w.NewConnection = this.server.ConnectionString("WizardTarget");
                // The click on the control's ... button comes after NewConnection is set, and the
                // steps below find WizardTarget in the shared list.
                WizardDriver.All<Button>(WizardDriver.All<ConnectToDbControl>(w.Step).Single()).First(b => b.Text == "...").PerformClick();
                // Going back checks that the source step keeps Shop selected while its list now
                // also offers WizardTarget.
                w.Click("< Back");
                w.WaitFor("Selecting source database");
                ComboBox connections = WizardDriver.All<ComboBox>(WizardDriver.All<ConnectToDbControl>(w.Step).Single()).Single();
                Assert.Contains("Database: Shop", connections.Text);
                Assert.Contains(connections.Items.Cast<object>(), i => connections.GetItemText(i).Contains("Database: WizardTarget"));
                w.Click("Next >");
                w.WaitFor("Selecting target database");
                Assert.Contains("Database: WizardTarget", WizardDriver.All<ComboBox>(WizardDriver.All<ConnectToDbControl>(w.Step).Single()).Single().Text);
                w.Click("Next >");
                w.WaitFor("Databases comparison");
                w.Click("Next >");
                w.WaitFor("Synchronization scripts");
                w.Click("Next >");
                w.WaitFor("Update log");
                // The update log opens with a comment line and holds the executed CREATE
                // statements, here one for a table in schema Sales.
                string log = WizardDriver.All<TextBox>(w.Step).Single().Text;
                Assert.Contains("CREATE TABLE [Sales].[Orders]", log);
                Assert.StartsWith("-- ", log);
                w.Click("Next >");
                w.WaitFor("Finish");
                Assert.StartsWith("Synchronization of two database structures.", WizardDriver.All<Label>(w.Step).Single().Text);
                w.Click("Restart");
            });

            // Both databases are read back from the server, and matching sorted object names show
            // the synchronization created every source object.
            Database target = new DatabaseSync().ReverseDatabase(this.server.ConnectionString("WizardTarget"));
            Database source = new DatabaseSync().ReverseDatabase(this.server.ConnectionString("Shop"));
            Assert.Equal(source.Objects.Select(o => o.Name).OrderBy(n => n), target.Objects.Select(o => o.Name).OrderBy(n => n));
        }

        [Fact]
        public void CancelMidwayNamesTheInterruptedStep()
        {
            WizardDriver.Run(w =>
            {
                w.Click("Next >");
                w.WaitFor("Selecting source database");
                // The confirmation answered No keeps the wizard on the current step; Yes on the
                // second Cancel ends at Finish.
                w.Answer(DialogResult.No);
                w.Click("Cancel");
                w.Pump(500);
                Assert.Equal("Selecting source database", w.Title);
                w.Answer(DialogResult.Yes);
                w.Click("Cancel");
                w.WaitFor("Finish");
                Assert.EndsWith("Master interrupted work at step: Selecting source database", WizardDriver.All<Label>(w.Step).Single().Text);
                w.Click("Restart");
                w.WaitFor("Selecting action");
                // After Restart no step keeps the Canceled status, the same rule the
                // step-collection test checks.
                Assert.False(WizardControl.WizardContext.WizardStepCollection.HasStepsWithStatus(StepStatus.Canceled));
            });
        }

        [Fact]
        public void RecentListsAreKeptWithoutPasswords()
        {
            string[] files = { WriteSnapshot(Sample(), ".xml"), WriteSnapshot(Sample(), ".dbsnap") };
            WizardControl.WizardContext.LastConnections.Add(new AddressConnection(this.server.ConnectionString("Shop")));

            // An empty run only opens and closes the wizard, which is enough for the recent lists
            // to be written to the settings.
            WizardDriver.Run(w => { });

            GarteTo.DataModel.UI.Windows.Forms.Properties.Settings settings = GarteTo.DataModel.UI.Windows.Forms.Properties.Settings.Default;
            // Reload reads the stored values, so the asserts see what was persisted rather than
            // what is in memory.
            settings.Reload();
            Assert.Equal(files.Reverse(), settings.LastSnapshots.Cast<string>().Take(2));
            string connection = settings.LastConnections.Cast<string>().First();
            // The stored connection keeps the user name but must not contain the text Secret.
            Assert.Contains("User ID=tester", connection);
            Assert.DoesNotContain("Secret", connection);
        }

        [Fact]
        public void LocalizationFileSetsTheTextsAndAMissingOneTheDefaults()
        {
            string folder = Path.Combine(SqlServerFixture.Root, "examples/localization");
            try
            {
                // Loading the localization file changes titles and button texts, so the steps are
                // driven by their translated names.
                WizardControl.SetLocalization(folder, "Russian.txt");
                WizardDriver.Run(w =>
                {
                    Assert.Equal("Выбор действия", w.Title);
                    Assert.Contains(WizardDriver.All<RadioButton>(w.Step), r => r.Text == "Сравнить структуры двух баз данных");
                    w.Click("Далее >");
                    w.WaitFor("Выбор исходной базы данных");
                    Assert.Contains(WizardDriver.All<RadioButton>(w.Step), r => r.Text == "Соединение с базой данных");
                });
            }
            finally
            {
                // In finally, loading a file that does not exist brings back the default texts
                // even when an assertion fails, as the run below checks.
                WizardControl.SetLocalization(folder, "Missing.txt");
            }
            WizardDriver.Run(w => Assert.Equal("Selecting action", w.Title));
        }

        [Fact]
        public void LinqToSqlModelComparedWithTheServerDatabase()
        {
            // The target snapshot is reverse engineered from the Shop database on the server.
            string target = Path.GetFileName(WriteSnapshot(new DatabaseSync().ReverseDatabase(this.server.ConnectionString("Shop")), ".xml"));
            // GetTempFileName returns an empty file, which the wizard must reject as an assembly.
            string notAssembly = Path.GetTempFileName();
            WizardControl.WizardContext.LastAssemblies.Add(new AddressAssembly(notAssembly, true));
            WizardControl.WizardContext.LastAssemblies.Add(new AddressAssembly(typeof(LinqModel.ShopContext).Assembly.Location, true));

            WizardDriver.Run(w =>
            {
                w.Click("Next >");
                w.WaitFor("Selecting source database");
                w.Check("Linq To Sql Model");
                // Picking the test assembly lists its data contexts, and ShopContext is the only
                // one.
                w.Choose("Tests.dll");
                ListBox types = WizardDriver.All<ListBox>(w.Step).Single();
                Assert.Equal(new object[] { "ShopContext" }, types.Items.Cast<object>());
                // An assembly without contexts leaves none picked.
                w.Choose(Path.GetFileName(notAssembly));
                w.Pump(500);
                Assert.Contains("Error: DLL or an executable program is invalid", w.Messages);
                // With no context picked, Next leaves the wizard on the source step.
                w.Click("Next >");
                w.Pump(300);
                Assert.Equal("Selecting source database", w.Title);
                w.Choose("Tests.dll");
                w.Click("Next >");
                w.WaitFor("Selecting target database");
                // The operation description ends with the full type name of the chosen context.
                Assert.EndsWith("Tests.LinqModel.ShopContext", WizardControl.WizardContext.GetOperationDescription(true, false).Trim());
                w.ChooseSnapshot(target);
                w.WaitFor("Databases comparison");
                DataGridView grid = WizardDriver.All<DataGridView>(w.Step).Single();
                string[] rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ObjectName"].Value + "|" + r.Cells["StatusText"].Value).ToArray();
                // The model holds no stored procedure or view while the server snapshot does, so
                // GetCustomer and BigOrders show as Delete.
                Assert.Equal(new[] { "Database|Different", "Tables (2 objects)|Identical", "Customers|Identical", "Orders|Identical",
                    "Schemas (1 objects)|Identical", "Sales|Identical", "Constraints (3 objects)|Identical", "PK_Customers|Identical", "PK_Orders|Identical",
                    "FK_Orders_Customers|Identical", "Stored procedures (1 objects)|Different", "GetCustomer|Delete", "Views (1 objects)|Different", "BigOrders|Delete" }, rows);
            });
        }
    }
}
