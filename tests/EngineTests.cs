using System.IO;
using System.Linq;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.MsSql.Synchronizers;
using GarteTo.DataModel.Serialization;
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        internal static Table NewTable(string name, params string[] columns)
        {
            Table table = new Table { Name = name, SchemaName = "dbo" };
            table.Columns.AddRange(columns.Select(c => new Column { Name = c, DataType = "int", Nullable = false }));
            return table;
        }

        internal static Database Sample()
        {
            Database db = new Database { Name = "Sample" };
            db.Objects.Add(NewTable("Orders", "Id", "CustomerId"));
            db.Objects.Add(NewTable("Customers", "Id", "Rank"));
            db.Objects.Add(new Constraint { Name = "PK_Orders", SchemaName = "dbo", TableName = "Orders", Columns = { "Id" } });
            db.Objects.Add(new View { Name = "V", SchemaName = "dbo", Definition = "CREATE VIEW [dbo].[V] AS SELECT 1 AS A" });
            return db;
        }

        [Fact]
        public void CompareGivesStatesAndOrderedScripts()
        {
            Database source = Sample();
            Database target = new Database();
            target.Objects.Add(NewTable("Customers", "Id", "Old"));
            target.Objects.Add(NewTable("Gone", "Id"));
            target.Objects.Add(new View { Name = "V", SchemaName = "dbo", Definition = "CREATE  VIEW [dbo].[V]\nAS SELECT 1 AS A" });

            DatabaseSynchronizer result = new DatabaseSync.UnlicensedDatabaseSync().Compare(source, target);
            Synchronizer Find(string name) => result.Synchronizers.Single(s => ((DatabaseObject)(s.NewObject ?? s.OldObject)).Name == name);

            Assert.Equal(SynchronizerAction.AddOld, Find("Orders").Action);
            Assert.Equal(SynchronizerState.OldNewObjectsDiff, Find("Customers").State);
            Assert.Equal(SynchronizerState.OldObjectOnly, Find("Gone").State);
            Assert.Equal(SynchronizerState.Identical, Find("V").State);
            Assert.Equal("", Find("V").ScriptsText);
            string[] scripts = result.Scripts.Select(s => s.GetText().Replace("\r", "").Replace("\nGO", "")).ToArray();
            Assert.Equal(new[]
            {
                "DROP TABLE [dbo].[Gone]",
                "CREATE TABLE [dbo].[Orders] ([Id] int NOT NULL, [CustomerId] int NOT NULL)",
                "ALTER TABLE [dbo].[Customers] ADD [Rank] int NOT NULL",
                "ALTER TABLE [dbo].[Customers] DROP COLUMN [Old]",
                "ALTER TABLE [dbo].[Orders] ADD CONSTRAINT [PK_Orders] PRIMARY KEY ([Id])"
            }, scripts);
        }

        [Fact]
        public void SkippedObjectLeavesTheScriptAndPrincipalsNeedTheOption()
        {
            Database source = Sample();
            source.Objects.Add(new Role { Name = "Readers", Definition = "CREATE ROLE [Readers]" });
            DatabaseSync sync = new DatabaseSync.UnlicensedDatabaseSync();
            sync.SkipSynchronizing += (s, e) => e.NeedSynchronizing = ((DatabaseObject)e.NewObject).Name != "Orders";

            DatabaseSynchronizer result = sync.Compare(source, new Database());
            Assert.Contains(result.Synchronizers, s => ((DatabaseObject)s.NewObject).Name == "Orders");
            Assert.DoesNotContain(result.Scripts, s => s.GetText().Contains("[Orders] ("));
            Assert.Contains(result.Scripts, s => s.GetText().Contains("[Customers]"));
            Assert.DoesNotContain(result.Synchronizers, s => s.NewObject is Role);

            sync.Options = new DatabaseSyncOptions { SynchronizePrincipals = true };
            Assert.Contains(sync.Compare(source, new Database()).Scripts, s => s.GetText().StartsWith("CREATE ROLE"));
        }

        [Fact]
        public void SnapshotRoundTripInBothModes()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string xml = Path.Combine(folder, "a.xml");
            string compressed = Path.Combine(folder, "a." + SerializationInfo.CompressedFileExtension);
            Sample().Write(xml);
            Sample().Write(compressed);

            Assert.StartsWith("<?xml", File.ReadAllText(xml));
            Assert.Throws<System.InvalidOperationException>(() => Database.Read(compressed, SerializationMode.Xml));
            foreach (Database copy in new[] { Database.Read(xml, SerializationMode.Xml), Database.Read(compressed) })
            {
                DatabaseSynchronizer result = new DatabaseSync().Compare(Sample(), copy);
                Assert.All(result.Synchronizers, s => Assert.Equal(SynchronizerState.Identical, s.State));
                Assert.Equal(4, result.Synchronizers.Count);
            }
        }

        [Fact]
        public void LocalizationFileTextAndDefault()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "[Section]\nkey=Текст\\nдальше\n");
            LocalizationFile file = new LocalizationFile();
            file.Read(path);
            Language language = new Language();
            language.AddLocalizationFile(file);

            Assert.Equal("Текст\nдальше", language.GetString("Section", "key", "Text"));
            Assert.Equal("Other", language.GetString("Section", "other", "Other"));
            Assert.Equal("Text", Language.DefaultLanguage.GetString("Section", "key", "Text"));
        }
    }
}
