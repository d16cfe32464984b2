// Stand-in for the maker's schema engine (GarteTo.DataModel): the objects of a database
// structure, written from the wizard's calls. Tables keep their columns, constraints their kind
// and columns, the other objects their definition text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GarteTo.DataModel
{
    public static class ExceptionBuilder
    {
        public static class UnknownObjectExceptions
        {
            public static Exception UnknownEnum(string value)
            {
                return new ArgumentOutOfRangeException("value", value, "Unknown enumeration value");
            }
        }
    }
}

namespace GarteTo.DataModel.MsSql
{
    public enum SqlVersionEnum { SqlServer2005, SqlServer2008, UnknownVersion }

    public interface ISchemaObject
    {
        Schema Schema { get; }
    }

    [Serializable]
    [XmlInclude(typeof(Table)), XmlInclude(typeof(Constraint)), XmlInclude(typeof(Schema)), XmlInclude(typeof(View))]
    [XmlInclude(typeof(StoredProcedure)), XmlInclude(typeof(ScalarFunction)), XmlInclude(typeof(TableValuedFunction)), XmlInclude(typeof(Trigger))]
    public abstract class DatabaseObject
    {
        [XmlAttribute] public string Name { get; set; }

        /// <summary>The object's text (CREATE statement) for objects kept by their definition.</summary>
        public string Definition { get; set; }

        public virtual string FullName { get { return Quote(this.Name); } }

        /// <summary>The word after CREATE and DROP.</summary>
        internal abstract string Kind { get; }

        /// <summary>Where its creation runs among the scripts; drops run in the reverse order.</summary>
        internal virtual int Order { get { return 50; } }

        internal virtual string CreateScript() { return this.Definition; }

        internal virtual string DropScript() { return "DROP " + this.Kind + " " + this.FullName; }

        /// <summary>The scripts that turn the target's object into this one; null means drop and create.</summary>
        internal virtual IEnumerable<string> AlterScripts(DatabaseObject old) { return null; }

        internal virtual bool SameAs(DatabaseObject other)
        {
            return string.Equals(Normalize(this.Definition), Normalize(other.Definition), StringComparison.OrdinalIgnoreCase);
        }

        internal static string Quote(string name) { return "[" + name + "]"; }

        private static string Normalize(string text)
        {
            return string.Join(" ", (text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    [Serializable]
    public class Schema : DatabaseObject
    {
        internal override string Kind { get { return "SCHEMA"; } }
        internal override int Order { get { return 10; } }
        internal override string CreateScript() { return "CREATE SCHEMA " + this.FullName; }
        internal override bool SameAs(DatabaseObject other) { return true; }
    }

    /// <summary>An object that lives in a schema.</summary>
    [Serializable]
    public abstract class SchemaObject : DatabaseObject, ISchemaObject
    {
        [XmlAttribute] public string SchemaName { get; set; }

        [XmlIgnore] public Schema Schema { get { return new Schema { Name = this.SchemaName }; } }

        public override string FullName { get { return Quote(this.SchemaName) + "." + Quote(this.Name); } }
    }

    [Serializable]
    public class Column
    {
        [XmlAttribute] public string Name { get; set; }
        /// <summary>The type as written in DDL, lower case: int, nvarchar(50), decimal(10,2), varchar(max).</summary>
        [XmlAttribute] public string DataType { get; set; }
        [XmlAttribute] public bool Nullable { get; set; }

        internal string Script() { return DatabaseObject.Quote(this.Name) + " " + this.DataType + (this.Nullable ? " NULL" : " NOT NULL"); }
    }

    [Serializable]
    public class Table : SchemaObject
    {
        public Table() { this.Columns = new List<Column>(); }

        public List<Column> Columns { get; set; }

        internal override string Kind { get { return "TABLE"; } }
        internal override int Order { get { return 20; } }

        internal override string CreateScript()
        {
            return "CREATE TABLE " + this.FullName + " (" + string.Join(", ", this.Columns.Select(c => c.Script())) + ")";
        }

        internal override bool SameAs(DatabaseObject other) { return !this.AlterScripts(other).Any(); }

        internal override IEnumerable<string> AlterScripts(DatabaseObject old)
        {
            List<Column> oldColumns = ((Table)old).Columns;
            string alter = "ALTER TABLE " + this.FullName + " ";
            foreach (Column column in this.Columns)
            {
                Column oldColumn = oldColumns.FirstOrDefault(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase));
                if (oldColumn == null)
                    yield return alter + "ADD " + column.Script();
                else if (!string.Equals(oldColumn.DataType, column.DataType, StringComparison.OrdinalIgnoreCase) || oldColumn.Nullable != column.Nullable)
                    yield return alter + "ALTER COLUMN " + column.Script();
            }
            foreach (Column oldColumn in oldColumns)
                if (!this.Columns.Any(c => string.Equals(c.Name, oldColumn.Name, StringComparison.OrdinalIgnoreCase)))
                    yield return alter + "DROP COLUMN " + Quote(oldColumn.Name);
        }
    }

    public enum ConstraintKind { PrimaryKey, Unique, ForeignKey }

    [Serializable]
    public class Constraint : SchemaObject
    {
        public Constraint() { this.Columns = new List<string>(); this.ReferencedColumns = new List<string>(); }

        [XmlAttribute] public ConstraintKind ConstraintKind { get; set; }
        [XmlAttribute] public string TableName { get; set; }
        public List<string> Columns { get; set; }
        [XmlAttribute] public string ReferencedSchema { get; set; }
        [XmlAttribute] public string ReferencedTable { get; set; }
        public List<string> ReferencedColumns { get; set; }

        internal override string Kind { get { return "CONSTRAINT"; } }
        internal override int Order { get { return this.ConstraintKind == ConstraintKind.ForeignKey ? 40 : 30; } }

        private string TableFullName { get { return Quote(this.SchemaName) + "." + Quote(this.TableName); } }

        internal override string CreateScript()
        {
            string text = "ALTER TABLE " + this.TableFullName + " ADD CONSTRAINT " + Quote(this.Name) + " ";
            string columns = "(" + string.Join(", ", this.Columns.Select(Quote)) + ")";
            switch (this.ConstraintKind)
            {
                case ConstraintKind.PrimaryKey:
                    return text + "PRIMARY KEY " + columns;
                case ConstraintKind.Unique:
                    return text + "UNIQUE " + columns;
                default:
                    return text + "FOREIGN KEY " + columns + " REFERENCES " + Quote(this.ReferencedSchema) + "." + Quote(this.ReferencedTable)
                        + " (" + string.Join(", ", this.ReferencedColumns.Select(Quote)) + ")";
            }
        }

        internal override string DropScript() { return "ALTER TABLE " + this.TableFullName + " DROP CONSTRAINT " + Quote(this.Name); }

        internal override bool SameAs(DatabaseObject other) { return this.CreateScript() == ((Constraint)other).CreateScript(); }
    }

    [Serializable] public class View : SchemaObject { internal override string Kind { get { return "VIEW"; } } internal override int Order { get { return 70; } } }
    [Serializable] public class StoredProcedure : SchemaObject { internal override string Kind { get { return "PROCEDURE"; } } internal override int Order { get { return 80; } } }
    [Serializable] public class ScalarFunction : SchemaObject { internal override string Kind { get { return "FUNCTION"; } } internal override int Order { get { return 60; } } }
    [Serializable] public class TableValuedFunction : SchemaObject { internal override string Kind { get { return "FUNCTION"; } } internal override int Order { get { return 60; } } }
    [Serializable] public class CLRFunctionBase : SchemaObject { internal override string Kind { get { return "FUNCTION"; } } }
    [Serializable] public class Trigger : SchemaObject { internal override string Kind { get { return "TRIGGER"; } } internal override int Order { get { return 90; } } }
    [Serializable] public class UserDefinedType : SchemaObject { internal override string Kind { get { return "TYPE"; } } }
    [Serializable] public class CLRType : UserDefinedType { }
    [Serializable] public class TableTypeSql10 : UserDefinedType { }
    [Serializable] public class Default : SchemaObject { internal override string Kind { get { return "DEFAULT"; } } }
    [Serializable] public class Rule : SchemaObject { internal override string Kind { get { return "RULE"; } } }
    [Serializable] public class XmlSchemaCollection : SchemaObject { internal override string Kind { get { return "XML SCHEMA COLLECTION"; } } }
    [Serializable] public class Synonym : SchemaObject { internal override string Kind { get { return "SYNONYM"; } } }
    [Serializable] public class Index : SchemaObject { internal override string Kind { get { return "INDEX"; } } }
    [Serializable] public class SpatialIndexSql10 : Index { }
    [Serializable] public class XmlIndex : Index { }
    [Serializable] public class Role : DatabaseObject { internal override string Kind { get { return "ROLE"; } } }
    [Serializable] public class User : DatabaseObject { internal override string Kind { get { return "USER"; } } }
    [Serializable] public class Assembly : DatabaseObject { internal override string Kind { get { return "ASSEMBLY"; } } }
    [Serializable] public class DdlTrigger : DatabaseObject { internal override string Kind { get { return "TRIGGER"; } } }
}
