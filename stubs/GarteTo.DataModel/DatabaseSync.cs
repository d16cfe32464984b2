// Stand-in for the maker's schema engine (GarteTo.DataModel): compares two structures into
// synchronizers with states, actions and scripts, reads a structure from a server with catalog
// queries, and updates a target server by running the scripts.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GarteTo.DataModel.MsSql.Synchronizers;

namespace GarteTo.DataModel.MsSql.Synchronizers
{
    public enum SynchronizerState { Identical, NewObjectOnly, OldObjectOnly, OldNewObjectsDiff, SynchronizersDiff }

    /// <summary>What is done to the target (old) database.</summary>
    public enum SynchronizerAction { None, AddOld, DeleteOld, UpdateOld, UpdateNew }

    public class Script
    {
        internal Script(string text, int order) { this.Text = text; this.Order = order; }

        internal string Text { get; private set; }
        internal int Order { get; private set; }

        public string GetText() { return this.Text + Environment.NewLine + "GO"; }
    }

    public class Synchronizer
    {
        internal Synchronizer(DatabaseObject newObject, DatabaseObject oldObject)
        {
            this.NewObject = newObject;
            this.OldObject = oldObject;
            this.Scripts = new List<Script>();
            if (oldObject == null)
            {
                this.State = SynchronizerState.NewObjectOnly;
                this.Action = SynchronizerAction.AddOld;
                this.Scripts.Add(new Script(newObject.CreateScript(), newObject.Order));
            }
            else if (newObject == null)
            {
                this.State = SynchronizerState.OldObjectOnly;
                this.Action = SynchronizerAction.DeleteOld;
                this.Scripts.Add(new Script(oldObject.DropScript(), -oldObject.Order));
            }
            else if (!newObject.SameAs(oldObject))
            {
                this.State = SynchronizerState.OldNewObjectsDiff;
                this.Action = SynchronizerAction.UpdateOld;
                IEnumerable<string> alter = newObject.AlterScripts(oldObject);
                if (alter != null)
                    this.Scripts.AddRange(alter.Select(text => new Script(text, newObject.Order)));
                else
                {
                    this.Scripts.Add(new Script(oldObject.DropScript(), -oldObject.Order));
                    this.Scripts.Add(new Script(newObject.CreateScript(), newObject.Order));
                }
            }
        }

        public DatabaseObject NewObject { get; private set; }
        public DatabaseObject OldObject { get; private set; }
        public SynchronizerState State { get; private set; }
        public SynchronizerAction Action { get; private set; }
        internal List<Script> Scripts { get; private set; }
        internal bool Skipped { get; set; }

        public string ScriptsText
        {
            get { return string.Join(Environment.NewLine, this.Scripts.Select(s => s.GetText())); }
        }
    }

    public class DatabaseSynchronizer
    {
        internal DatabaseSynchronizer(List<Synchronizer> synchronizers) { this.Synchronizers = synchronizers; }

        public List<Synchronizer> Synchronizers { get; private set; }

        /// <summary>The scripts of the synchronizers not skipped, in an order a server accepts.</summary>
        public List<Script> Scripts
        {
            get { return this.Synchronizers.Where(s => !s.Skipped).SelectMany(s => s.Scripts).OrderBy(s => s.Order).ToList(); }
        }

        /// <summary>Scripts of the database's own properties; this structure keeps none.</summary>
        public string DatabaseScriptsText { get { return string.Empty; } }
    }
}

namespace GarteTo.DataModel.MsSql
{
    public class DatabaseSyncOptions
    {
        public bool SynchronizePrincipals { get; set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string action, int percent) { this.Action = action; this.Percent = percent; }

        public string Action { get; private set; }
        public int Percent { get; private set; }
        public bool AbortUpdate { get; set; }
    }

    public class SkipSynchronizingEventArgs : EventArgs
    {
        internal SkipSynchronizingEventArgs(object newObject, object oldObject)
        {
            this.NewObject = newObject;
            this.OldObject = oldObject;
            this.NeedSynchronizing = true;
        }

        public object NewObject { get; private set; }
        public object OldObject { get; private set; }
        public bool NeedSynchronizing { get; set; }
    }

    public class ScriptExecuteEventArgs : EventArgs
    {
        internal ScriptExecuteEventArgs(string text) { this.Text = text; }

        public string Text { get; private set; }
    }

    public class DatabaseUpdatingEventArgs : EventArgs
    {
    }

    public class DatabaseSync
    {
        public DatabaseSync() { this.Options = new DatabaseSyncOptions(); }

        public DatabaseSyncOptions Options { get; set; }

        public event EventHandler<ProgressEventArgs> Progress;
        public event EventHandler<SkipSynchronizingEventArgs> SkipSynchronizing;
        public event EventHandler<ScriptExecuteEventArgs> ScriptExecuting;
        public event EventHandler<DatabaseUpdatingEventArgs> DatabaseUpdating;
        public event EventHandler<EventArgs> DatabaseUpdated;

        public sealed class UnlicensedDatabaseSync : DatabaseSync
        {
        }

        public DatabaseSynchronizer Compare(Database source, Database target)
        {
            Dictionary<string, DatabaseObject> oldObjects = target.Objects.ToDictionary(Key);
            List<Synchronizer> synchronizers = new List<Synchronizer>();
            foreach (DatabaseObject newObject in source.Objects)
            {
                DatabaseObject oldObject;
                if (oldObjects.TryGetValue(Key(newObject), out oldObject))
                    oldObjects.Remove(Key(newObject));
                synchronizers.Add(new Synchronizer(newObject, oldObject));
            }
            synchronizers.AddRange(oldObjects.Values.Select(o => new Synchronizer(null, o)));
            foreach (Synchronizer synchronizer in synchronizers.Where(s => s.State != SynchronizerState.Identical))
            {
                SkipSynchronizingEventArgs e = new SkipSynchronizingEventArgs(synchronizer.NewObject, synchronizer.OldObject);
                if (this.SkipSynchronizing != null)
                    this.SkipSynchronizing(this, e);
                synchronizer.Skipped = !e.NeedSynchronizing;
            }
            return new DatabaseSynchronizer(synchronizers);
        }

        private static string Key(DatabaseObject o)
        {
            return o.GetType().Name + ":" + o.FullName.ToLowerInvariant();
        }

        private void OnProgress(ProgressEventArgs e)
        {
            if (this.Progress != null)
                this.Progress(this, e);
        }

        /// <summary>Reads the structure with catalog queries, one catalog view a query.</summary>
        public Database ReverseDatabase(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                Database database = new Database { Name = connection.Database };
                string[] queries =
                {
                    "SELECT schema_id, name FROM sys.schemas",
                    "SELECT object_id, schema_id, parent_object_id, name, type FROM sys.objects",
                    "SELECT user_type_id, name FROM sys.types",
                    "SELECT object_id, column_id, name, user_type_id, max_length, precision, scale, is_nullable FROM sys.columns",
                    "SELECT object_id, index_id, name FROM sys.indexes",
                    "SELECT object_id, index_id, column_id, key_ordinal FROM sys.index_columns",
                    "SELECT constraint_object_id, constraint_column_id, parent_column_id, referenced_object_id, referenced_column_id FROM sys.foreign_key_columns",
                    "SELECT object_id, definition FROM sys.sql_modules"
                };
                List<DataTable> tables = new List<DataTable>();
                foreach (string query in queries)
                {
                    this.OnProgress(new ProgressEventArgs(query.Substring(query.LastIndexOf(' ') + 1), 100 * tables.Count / queries.Length));
                    using (SqlDataAdapter adapter = new SqlDataAdapter(query, connection))
                    {
                        DataTable table = new DataTable();
                        adapter.Fill(table);
                        tables.Add(table);
                    }
                }
                CatalogReader.Fill(database, tables);
                this.OnProgress(new ProgressEventArgs(database.Name, 100));
                return database;
            }
        }

        /// <summary>Compares the source with the target server's structure and runs the scripts there.</summary>
        public void UpdateDatabase(Database source, string connectionString)
        {
            List<Script> scripts = this.Compare(source, this.ReverseDatabase(connectionString)).Scripts;
            if (this.DatabaseUpdating != null)
                this.DatabaseUpdating(this, new DatabaseUpdatingEventArgs());
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                for (int i = 0; i < scripts.Count; i++)
                {
                    if (this.ScriptExecuting != null)
                        this.ScriptExecuting(this, new ScriptExecuteEventArgs(scripts[i].Text));
                    using (SqlCommand command = new SqlCommand(scripts[i].Text, connection))
                        command.ExecuteNonQuery();
                    ProgressEventArgs e = new ProgressEventArgs(scripts[i].Text, 100 * (i + 1) / scripts.Count);
                    this.OnProgress(e);
                    if (e.AbortUpdate)
                        break;
                }
            }
            if (this.DatabaseUpdated != null)
                this.DatabaseUpdated(this, EventArgs.Empty);
        }
    }
}
