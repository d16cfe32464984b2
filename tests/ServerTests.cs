using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.MsSql.Synchronizers;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class ServerTests
    {
        private readonly SqlServerFixture server;

        public ServerTests(SqlServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ReverseReadsTablesKeysAndModules()
        {
            Database db = new DatabaseSync().ReverseDatabase(this.server.ConnectionString("Shop"));

            Assert.Equal("Shop", db.Name);
            Assert.Equal("Sales", db.Objects.OfType<Schema>().Single().Name);
            Table orders = db.Objects.OfType<Table>().Single(t => t.Name == "Orders");
            Assert.Equal("[Sales].[Orders]", orders.FullName);
            Assert.Equal(new[] { "Id int False", "CustomerId int False", "Total decimal(10,2) True" },
                orders.Columns.Select(c => c.Name + " " + c.DataType + " " + c.Nullable));
            Assert.Equal("nvarchar(100)", db.Objects.OfType<Table>().Single(t => t.Name == "Customers").Columns[1].DataType);
            Constraint key = db.Objects.OfType<Constraint>().Single(c => c.Name == "FK_Orders_Customers");
            Assert.Equal(new object[] { ConstraintKind.ForeignKey, "Orders", "CustomerId", "Customers", "Id" },
                new object[] { key.ConstraintKind, key.TableName, key.Columns.Single(), key.ReferencedTable, key.ReferencedColumns.Single() });
            Assert.Equal("Id", db.Objects.OfType<Constraint>().Single(c => c.Name == "PK_Orders").Columns.Single());
            Assert.StartsWith("CREATE VIEW Sales.BigOrders", db.Objects.OfType<View>().Single().Definition);
            Assert.Equal("GetCustomer", db.Objects.OfType<StoredProcedure>().Single().Name);
        }

        [Fact]
        public void UpdateMakesTheTargetLikeTheSnapshotSource()
        {
            DatabaseSync sync = new DatabaseSync();
            string snapshot = Path.GetTempFileName() + ".xml";
            sync.ReverseDatabase(this.server.ConnectionString("Shop")).Write(snapshot);
            Database source = Database.Read(snapshot);
            string target = this.server.ConnectionString("ShopCopy");

            List<string> executed = new List<string>();
            sync.ScriptExecuting += (s, e) => executed.Add(e.Text);
            sync.Progress += (s, e) => e.AbortUpdate = executed.Count > 0;
            sync.UpdateDatabase(source, target);
            Assert.Single(executed);

            List<string> events = new List<string>();
            sync = new DatabaseSync();
            sync.DatabaseUpdating += (s, e) => events.Add("updating");
            sync.ScriptExecuting += (s, e) => events.Add(e.Text);
            sync.DatabaseUpdated += (s, e) => events.Add("updated");
            sync.UpdateDatabase(source, target);
            Assert.Equal("updating", events.First());
            Assert.Equal("updated", events.Last());
            Assert.Contains("ALTER TABLE [Sales].[Customers] ALTER COLUMN [Name] nvarchar(100) NOT NULL", events);

            DatabaseSynchronizer after = sync.Compare(source, sync.ReverseDatabase(target));
            Assert.All(after.Synchronizers, s => Assert.Equal(SynchronizerState.Identical, s.State));
        }

        [Fact]
        public void WrongPasswordFailsToConnect()
        {
            SqlException error = Assert.Throws<SqlException>(() => new DatabaseSync().ReverseDatabase(this.server.ConnectionString("Shop", "wrong")));
            Assert.Equal(18456, error.Number);
        }
    }
}
