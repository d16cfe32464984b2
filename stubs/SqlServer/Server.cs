// Stand-in for SQL Server (a host this machine lacks): the databases it holds in memory, the
// statements that create and change them, and the catalog views computed from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarteTo.DataModel.MsSql;

namespace SqlServerStandIn
{
    internal sealed class SqlError : Exception
    {
        internal SqlError(int number, string message, params object[] args) : base(string.Format(message, args)) { this.Number = number; }

        internal int Number { get; private set; }
    }

    /// <summary>What one statement gives: a result set (Columns, Rows) with its row count, or nothing.</summary>
    internal sealed class Result
    {
        internal string[] Columns;
        internal List<object[]> Rows;
        internal int Count = -1;
    }

    internal sealed class Server
    {
        private static readonly string[] SystemDatabases = { "master", "tempdb", "model", "msdb" };
        // System types with their ids in sys.types.
        private static readonly Dictionary<string, int> Types = new Dictionary<string, int>
        {
            { "image", 34 }, { "text", 35 }, { "uniqueidentifier", 36 }, { "date", 40 }, { "time", 41 }, { "datetime2", 42 },
            { "tinyint", 48 }, { "smallint", 52 }, { "int", 56 }, { "smalldatetime", 58 }, { "real", 59 }, { "money", 60 },
            { "datetime", 61 }, { "float", 62 }, { "ntext", 99 }, { "bit", 104 }, { "decimal", 106 }, { "numeric", 108 },
            { "bigint", 127 }, { "varbinary", 165 }, { "varchar", 167 }, { "binary", 173 }, { "char", 175 },
            { "nvarchar", 231 }, { "nchar", 239 }, { "xml", 241 }
        };

        private readonly string user;
        private readonly string password;
        private readonly Dictionary<string, Database> databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        internal Server(string user, string password)
        {
            this.user = user;
            this.password = password;
            foreach (string name in SystemDatabases)
                this.databases.Add(name, new Database { Name = name });
        }

        internal bool CheckLogin(string loginUser, string loginPassword)
        {
            return loginUser == this.user && loginPassword == this.password;
        }

        internal bool HasDatabase(string name)
        {
            lock (this.databases)
                return this.databases.ContainsKey(name);
        }

        /// <summary>Runs a batch; batches of a script are split on GO lines first.</summary>
        internal List<Result> Execute(string sql, ref string database)
        {
            List<Result> results = new List<Result>();
            // The server splits on GO here, whereas SQL Server itself rejects GO, which is a batch
            // separator of client tools such as sqlcmd.
            lock (this.databases)
                foreach (string batch in Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    Parser parser = new Parser(batch);
                    while (!parser.End)
                        results.Add(this.Statement(parser, ref database));
                }
            return results;
        }

        private Result Statement(Parser p, ref string database)
        {
            Database db = this.databases[database];
            Token start = p.Next();
            string verb = start.Upper;
            string kind = p.End ? string.Empty : p.Peek().Upper;
            if (verb == "USE")
            {
                string name = p.Name();
                if (!this.databases.ContainsKey(name))
                    throw new SqlError(911, "Database '{0}' does not exist. Make sure that the name is entered correctly.", name);
                database = this.databases[name].Name;
                return new Result();
            }
            if (verb == "SELECT")
                return Select(p, db);
            if (verb == "CREATE" && Regex.IsMatch(kind, "^(VIEW|PROCEDURE|FUNCTION|TRIGGER)$"))
                return Module(p, db, start);
            p.Next();
            switch (verb + " " + kind)
            {
                case "CREATE DATABASE":
                    string name = p.Name();
                    if (this.databases.ContainsKey(name))
                        throw new SqlError(1801, "Database '{0}' already exists. Choose a different database name.", name);
                    this.databases.Add(name, new Database { Name = name });
                    break;
                case "CREATE SCHEMA":
                    name = p.Name();
                    if (SchemaExists(db, name))
                        throw new SqlError(2714, "There is already an object named '{0}' in the database.", name);
                    db.Objects.Add(new Schema { Name = name });
                    break;
                case "DROP SCHEMA":
                    name = p.Name();
                    Schema schema = db.Objects.OfType<Schema>().FirstOrDefault(s => Same(s.Name, name));
                    if (schema == null)
                        throw new SqlError(15151, "Cannot drop the schema '{0}', because it does not exist or you do not have permission.", name);
                    if (db.Objects.OfType<SchemaObject>().Any(o => Same(o.SchemaName, name)))
                        throw new SqlError(3729, "Cannot drop schema '{0}' because it is being referenced by an object.", name);
                    db.Objects.Remove(schema);
                    break;
                case "CREATE TABLE":
                    CreateTable(p, db);
                    break;
                case "ALTER TABLE":
                    AlterTable(p, db);
                    break;
                case "DROP TABLE":
                    Table table = Find<Table>(p, db, "table");
                    Constraint reference = db.Objects.OfType<Constraint>().FirstOrDefault(c => c.ConstraintKind == ConstraintKind.ForeignKey
                        && Same(c.ReferencedSchema, table.SchemaName) && Same(c.ReferencedTable, table.Name) && !Same(c.TableName, table.Name));
                    if (reference != null)
                        throw new SqlError(3726, "Could not drop object '{0}' because it is referenced by a FOREIGN KEY constraint.", table.FullName);
                    db.Objects.RemoveAll(o => o == table || o is Constraint && Same(((Constraint)o).SchemaName, table.SchemaName) && Same(((Constraint)o).TableName, table.Name));
                    break;
                case "DROP VIEW":
                case "DROP PROCEDURE":
                case "DROP FUNCTION":
                case "DROP TRIGGER":
                    // The object is found by name whatever its kind, so DROP VIEW can remove a
                    // table here, leaving its constraints behind. SQL Server refuses a DROP whose
                    // kind does not match the object.
                    db.Objects.Remove(Find<SchemaObject>(p, db, kind.ToLowerInvariant()));
                    break;
                default:
                    throw new SqlError(102, "Incorrect syntax near '{0}'.", start.Text);
            }
            return new Result();
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static bool SchemaExists(Database db, string name)
        {
            return Same(name, "dbo") || db.Objects.OfType<Schema>().Any(s => Same(s.Name, name));
        }

        private static T Find<T>(Parser p, Database db, string kind) where T : SchemaObject
        {
            string[] name = p.QualifiedName();
            T item = db.Objects.OfType<T>().FirstOrDefault(o => Same(o.SchemaName, name[0]) && Same(o.Name, name[1]) && !(o is Constraint));
            if (item == null)
                throw new SqlError(3701, "Cannot find the {0} '{1}', because it does not exist or you do not have permission.", kind, name[1]);
            return item;
        }

        private static void AddObject(Database db, SchemaObject item)
        {
            if (!SchemaExists(db, item.SchemaName))
                throw new SqlError(2760, "The specified schema name \"{0}\" either does not exist or you do not have permission to use it.", item.SchemaName);
            if (db.Objects.OfType<SchemaObject>().Any(o => Same(o.SchemaName, item.SchemaName) && Same(o.Name, item.Name)))
                throw new SqlError(2714, "There is already an object named '{0}' in the database.", item.Name);
            db.Objects.Add(item);
        }

        /// <summary>CREATE of a view, procedure, function or trigger: the rest of the batch, kept as its text.</summary>
        private static Result Module(Parser p, Database db, Token start)
        {
            string kind = p.Next().Upper;
            string[] name = p.QualifiedName();
            string text = p.Rest(start).Trim();
            SchemaObject item;
            if (kind == "VIEW")
                item = new View();
            else if (kind == "FUNCTION")
                item = Regex.IsMatch(text, @"\bRETURNS\s+(@\w+\s+)?TABLE\b", RegexOptions.IgnoreCase) ? (SchemaObject)new TableValuedFunction() : new ScalarFunction();
            else if (kind == "TRIGGER")
                item = new Trigger();
            else
                item = new StoredProcedure();
            item.SchemaName = name[0];
            item.Name = name[1];
            item.Definition = text;
            AddObject(db, item);
            return new Result();
        }

        private static void CreateTable(Parser p, Database db)
        {
            string[] name = p.QualifiedName();
            Table table = new Table { SchemaName = name[0], Name = name[1] };
            List<Constraint> constraints = new List<Constraint>();
            p.Expect("(");
            do
            {
                if (p.Peek().Upper == "CONSTRAINT")
                    constraints.Add(ConstraintDefinition(p));
                else
                    table.Columns.Add(ColumnDefinition(p));
            } while (p.Accept(","));
            p.Expect(")");
            AddObject(db, table);
            // The table stays once added, even if one of its constraints then fails, whereas SQL
            // Server creates neither the table nor its constraints when the statement fails.
            foreach (Constraint constraint in constraints)
                AddConstraint(db, table, constraint);
        }

        private static void AlterTable(Parser p, Database db)
        {
            Table table = Find<Table>(p, db, "table");
            string action = p.Next().Upper;
            if (action == "ADD" && p.Peek().Upper == "CONSTRAINT")
                AddConstraint(db, table, ConstraintDefinition(p));
            else if (action == "ADD")
            {
                Column column = ColumnDefinition(p);
                if (table.Columns.Any(c => Same(c.Name, column.Name)))
                    throw new SqlError(2705, "Column names in each table must be unique. Column name '{0}' in table '{1}' is specified more than once.", column.Name, table.FullName);
                table.Columns.Add(column);
            }
            else if (action == "ALTER" && p.Accept("COLUMN"))
            {
                Column column = ColumnDefinition(p);
                int index = table.Columns.FindIndex(c => Same(c.Name, column.Name));
                if (index < 0)
                    throw new SqlError(4924, "ALTER TABLE ALTER COLUMN failed because column '{0}' does not exist in table '{1}'.", column.Name, table.Name);
                // The column is replaced without any check of the constraints that use it, whereas
                // SQL Server refuses to alter a column that a key or foreign key depends on.
                table.Columns[index] = column;
            }
            else if (action == "DROP" && p.Accept("COLUMN"))
            {
                string name = p.Name();
                if (!table.Columns.Any(c => Same(c.Name, name)))
                    throw new SqlError(4924, "ALTER TABLE DROP COLUMN failed because column '{0}' does not exist in table '{1}'.", name, table.Name);
                Constraint user = db.Objects.OfType<Constraint>().FirstOrDefault(c => Same(c.SchemaName, table.SchemaName)
                    && (Same(c.TableName, table.Name) && c.Columns.Any(n => Same(n, name)) || Same(c.ReferencedTable, table.Name) && c.ReferencedColumns.Any(n => Same(n, name))));
                if (user != null)
                    throw new SqlError(5074, "The object '{0}' is dependent on column '{1}'.", user.Name, name);
                table.Columns.RemoveAll(c => Same(c.Name, name));
            }
            else if (action == "DROP" && p.Accept("CONSTRAINT"))
            {
                string name = p.Name();
                Constraint constraint = db.Objects.OfType<Constraint>().FirstOrDefault(c => Same(c.Name, name) && Same(c.TableName, table.Name) && Same(c.SchemaName, table.SchemaName));
                if (constraint == null)
                    throw new SqlError(3728, "'{0}' is not a constraint.", name);
                // Foreign keys that reference this key are not checked, whereas SQL Server refuses
                // to drop a primary or unique key that is still referenced (error 3725).
                db.Objects.Remove(constraint);
            }
            else
                throw new SqlError(102, "Incorrect syntax near '{0}'.", action);
        }

        /// <summary>name type [(n[,m]|max)] [NULL|NOT NULL] [IDENTITY(s,i)]</summary>
        private static Column ColumnDefinition(Parser p)
        {
            Column column = new Column { Name = p.Name(), Nullable = true };
            string type = p.Name().ToLowerInvariant();
            if (!Types.ContainsKey(type))
                throw new SqlError(2715, "Column, parameter, or variable #1: Cannot find data type {0}.", type);
            if (p.Accept("("))
            {
                List<string> args = new List<string> { p.Next().Text.ToLowerInvariant() };
                while (p.Accept(","))
                    args.Add(p.Next().Text);
                p.Expect(")");
                type += "(" + string.Join(",", args) + ")";
            }
            column.DataType = type;
            // Only NULL, NOT NULL and IDENTITY may follow the type. Column-level constraints and
            // DEFAULT give error 102 here, though SQL Server takes them, and IDENTITY is read past
            // without being recorded.
            while (!p.End && p.Peek().Text != "," && p.Peek().Text != ")")
            {
                string word = p.Next().Upper;
                if (word == "NOT" && p.Accept("NULL"))
                    column.Nullable = false;
                else if (word == "NULL")
                    column.Nullable = true;
                else if (word == "IDENTITY" && p.Accept("("))
                    while (p.Next().Text != ")") { }
                else
                    throw new SqlError(102, "Incorrect syntax near '{0}'.", word);
            }
            return column;
        }

        /// <summary>CONSTRAINT n PRIMARY KEY (cols) | UNIQUE (cols) | FOREIGN KEY (cols) REFERENCES t (cols)</summary>
        private static Constraint ConstraintDefinition(Parser p)
        {
            p.Expect("CONSTRAINT");
            Constraint constraint = new Constraint { Name = p.Name() };
            string word = p.Next().Upper;
            if (word == "PRIMARY" || word == "FOREIGN")
                p.Expect("KEY");
            constraint.Columns = p.NameList();
            if (word == "FOREIGN")
            {
                constraint.ConstraintKind = ConstraintKind.ForeignKey;
                p.Expect("REFERENCES");
                string[] referenced = p.QualifiedName();
                constraint.ReferencedSchema = referenced[0];
                constraint.ReferencedTable = referenced[1];
                constraint.ReferencedColumns = p.NameList();
            }
            else
                constraint.ConstraintKind = word == "PRIMARY" ? ConstraintKind.PrimaryKey : ConstraintKind.Unique;
            return constraint;
        }

        private static void AddConstraint(Database db, Table table, Constraint constraint)
        {
            constraint.SchemaName = table.SchemaName;
            constraint.TableName = table.Name;
            foreach (string column in constraint.Columns.Where(n => !table.Columns.Any(c => Same(c.Name, n))))
                throw new SqlError(1911, "Column name '{0}' does not exist in the target table or view.", column);
            // Only the referenced table is checked here. SQL Server also requires the referenced
            // columns to exist and to match a primary key or unique constraint in count and type.
            if (constraint.ConstraintKind == ConstraintKind.ForeignKey
                && !db.Objects.OfType<Table>().Any(t => Same(t.SchemaName, constraint.ReferencedSchema) && Same(t.Name, constraint.ReferencedTable)))
                throw new SqlError(1767, "Foreign key '{0}' references invalid table '{1}'.", constraint.Name, constraint.ReferencedTable);
            AddObject(db, constraint);
        }

        /// <summary>SELECT columns FROM sys.view: a catalog view computed from the database.</summary>
        private static Result Select(Parser p, Database db)
        {
            // Only a column list and FROM are read, with no * or WHERE. The view's schema is
            // ignored, and an unknown view gives no rows, where SQL Server raises error 208.
            List<string> columns = new List<string> { p.Name() };
            while (p.Accept(","))
                columns.Add(p.Name());
            p.Expect("FROM");
            List<Dictionary<string, object>> rows = Catalog(db, p.QualifiedName()[1].ToLowerInvariant());
            return new Result { Columns = columns.ToArray(), Rows = rows.Select(r => columns.Select(c => r[c]).ToArray()).ToList(), Count = rows.Count };
        }

        private static List<Dictionary<string, object>> Catalog(Database db, string view)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Func<object[], Dictionary<string, object>> row = pairs =>
            {
                Dictionary<string, object> r = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < pairs.Length; i += 2)
                    r[(string)pairs[i]] = pairs[i + 1];
                rows.Add(r);
                return r;
            };
            List<string> schemas = new[] { "dbo" }.Concat(db.Objects.OfType<Schema>().Select(s => s.Name)).ToList();
            Func<string, int> schemaId = name => name.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? 1 : 4 + schemas.FindIndex(s => Same(s, name));
            List<SchemaObject> objects = db.Objects.OfType<SchemaObject>().ToList();
            // Ids come from list position, so they shift when an earlier object is dropped,
            // whereas SQL Server keeps an object's id for its lifetime.
            Func<SchemaObject, int> objectId = o => 1000 + objects.IndexOf(o);
            Func<string, string, Table> table = (schema, name) => objects.OfType<Table>().First(t => Same(t.SchemaName, schema) && Same(t.Name, name));
            Func<Table, string, int> columnId = (t, name) => 1 + t.Columns.FindIndex(c => Same(c.Name, name));
            List<Constraint> keys = objects.OfType<Constraint>().Where(c => c.ConstraintKind != ConstraintKind.ForeignKey).ToList();
            switch (view)
            {
                case "schemas":
                    foreach (string schema in schemas)
                        row(new object[] { "schema_id", schemaId(schema), "name", schema });
                    break;
                case "types":
                    foreach (KeyValuePair<string, int> type in Types)
                        row(new object[] { "user_type_id", type.Value, "name", type.Key });
                    break;
                case "objects":
                    foreach (SchemaObject o in objects)
                    {
                        Constraint c = o as Constraint;
                        // Both kinds of table-valued function map to TF, while SQL Server gives an
                        // inline one (RETURNS TABLE) the type IF.
                        string type = o is Table ? "U" : o is View ? "V" : o is StoredProcedure ? "P" : o is ScalarFunction ? "FN" : o is TableValuedFunction ? "TF" : o is Trigger ? "TR"
                            : c.ConstraintKind == ConstraintKind.PrimaryKey ? "PK" : c.ConstraintKind == ConstraintKind.Unique ? "UQ" : "F";
                        // A DML trigger's parent_object_id is 0 here, though SQL Server gives the
                        // id of its table.
                        row(new object[] { "object_id", objectId(o), "schema_id", schemaId(o.SchemaName), "parent_object_id", c == null ? 0 : objectId(table(c.SchemaName, c.TableName)),
                            "name", o.Name, "type", type });
                    }
                    break;
                case "columns":
                    foreach (Table t in objects.OfType<Table>())
                        foreach (Column c in t.Columns)
                        {
                            Match type = Regex.Match(c.DataType, @"^(\w+)(?:\((\w+)(?:,(\d+))?\))?$");
                            string name = type.Groups[1].Value;
                            string size = type.Groups[2].Value;
                            bool unicode = name == "nvarchar" || name == "nchar";
                            bool decimalType = name == "decimal" || name == "numeric";
                            // A type without a size gets max_length 0, and decimal and numeric
                            // always get 0, where SQL Server gives the storage size, such as 4 for
                            // int. Precision is set only for decimal and numeric, although SQL
                            // Server gives it for int (10) too.
                            int length = size == "max" ? -1 : size == string.Empty || decimalType ? 0 : int.Parse(size) * (unicode ? 2 : 1);
                            row(new object[] { "object_id", objectId(t), "column_id", columnId(t, c.Name), "name", c.Name, "user_type_id", Types[name],
                                "max_length", length, "precision", decimalType ? int.Parse(size) : 0, "scale", type.Groups[3].Success ? int.Parse(type.Groups[3].Value) : 0,
                                "is_nullable", c.Nullable ? 1 : 0 });
                        }
                    break;
                case "indexes":
                case "index_columns":
                    // Only primary and unique keys appear here, numbered per table from 1 in
                    // creation order. SQL Server also lists a heap as index_id 0, keeps index_id 1
                    // for a clustered index, and lists indexes that no constraint made.
                    foreach (Constraint c in keys)
                    {
                        Table t = table(c.SchemaName, c.TableName);
                        int indexId = 1 + keys.Where(k => Same(k.TableName, c.TableName) && Same(k.SchemaName, c.SchemaName)).ToList().IndexOf(c);
                        if (view == "indexes")
                            row(new object[] { "object_id", objectId(t), "index_id", indexId, "name", c.Name });
                        else
                            for (int i = 0; i < c.Columns.Count; i++)
                                row(new object[] { "object_id", objectId(t), "index_id", indexId, "column_id", columnId(t, c.Columns[i]), "key_ordinal", i + 1 });
                    }
                    break;
                case "foreign_key_columns":
                    foreach (Constraint c in objects.OfType<Constraint>().Where(k => k.ConstraintKind == ConstraintKind.ForeignKey))
                    {
                        Table parent = table(c.SchemaName, c.TableName);
                        Table referenced = table(c.ReferencedSchema, c.ReferencedTable);
                        for (int i = 0; i < c.Columns.Count; i++)
                            row(new object[] { "constraint_object_id", objectId(c), "constraint_column_id", i + 1, "parent_column_id", columnId(parent, c.Columns[i]),
                                "referenced_object_id", objectId(referenced), "referenced_column_id", columnId(referenced, c.ReferencedColumns[i]) });
                    }
                    break;
                case "sql_modules":
                    foreach (SchemaObject o in objects.Where(o => o.Definition != null))
                        row(new object[] { "object_id", objectId(o), "definition", o.Definition });
                    break;
            }
            return rows;
        }
    }
}
