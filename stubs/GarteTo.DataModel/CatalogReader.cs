// Stand-in for the maker's schema engine (GarteTo.DataModel): builds a structure from the rows
// of the catalog views that DatabaseSync.ReverseDatabase reads.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GarteTo.DataModel.MsSql
{
    internal static class CatalogReader
    {
        /// <summary>tables: schemas, objects, types, columns, indexes, index columns, foreign key columns, modules.</summary>
        internal static void Fill(Database database, List<DataTable> tables)
        {
            Func<DataRow, string, int> number = (row, column) => Convert.ToInt32(row[column]);
            // schema_id 1 to 4 (dbo, guest, INFORMATION_SCHEMA, sys) and 16384 up (roles) are the server's own.
            Dictionary<int, string> schemas = tables[0].Rows.Cast<DataRow>().ToDictionary(r => number(r, "schema_id"), r => (string)r["name"]);
            database.Objects.AddRange(schemas.Where(s => s.Key > 4 && s.Key < 16384).Select(s => (DatabaseObject)new Schema { Name = s.Value }));
            DataRow[] objects = tables[1].Rows.Cast<DataRow>().ToArray();
            Dictionary<int, DataRow> objectById = objects.ToDictionary(r => number(r, "object_id"));
            Dictionary<int, string> types = tables[2].Rows.Cast<DataRow>().ToDictionary(r => number(r, "user_type_id"), r => (string)r["name"]);
            DataRow[] columns = tables[3].Rows.Cast<DataRow>().ToArray();
            Func<int, int, string> columnName = (objectId, columnId) => (string)columns.First(c => number(c, "object_id") == objectId && number(c, "column_id") == columnId)["name"];
            Dictionary<int, string> modules = tables[7].Rows.Cast<DataRow>().ToDictionary(r => number(r, "object_id"), r => (string)r["definition"]);

            foreach (DataRow row in objects)
            {
                int id = number(row, "object_id");
                string type = ((string)row["type"]).Trim();
                string schema = schemas[number(row, "schema_id")];
                string name = (string)row["name"];
                SchemaObject item;
                switch (type)
                {
                    case "U":
                        Table table = new Table();
                        table.Columns.AddRange(columns.Where(c => number(c, "object_id") == id).OrderBy(c => number(c, "column_id")).Select(c => new Column
                        {
                            Name = (string)c["name"],
                            DataType = TypeText(types[number(c, "user_type_id")], number(c, "max_length"), number(c, "precision"), number(c, "scale")),
                            Nullable = Convert.ToBoolean(c["is_nullable"])
                        }));
                        item = table;
                        break;
                    case "PK":
                    case "UQ":
                    case "F":
                        int parent = number(row, "parent_object_id");
                        Constraint constraint = new Constraint { TableName = (string)objectById[parent]["name"] };
                        if (type == "F")
                        {
                            constraint.ConstraintKind = ConstraintKind.ForeignKey;
                            DataRow[] keys = tables[6].Rows.Cast<DataRow>().Where(r => number(r, "constraint_object_id") == id).OrderBy(r => number(r, "constraint_column_id")).ToArray();
                            DataRow referenced = objectById[number(keys[0], "referenced_object_id")];
                            constraint.ReferencedSchema = schemas[number(referenced, "schema_id")];
                            constraint.ReferencedTable = (string)referenced["name"];
                            constraint.Columns.AddRange(keys.Select(k => columnName(parent, number(k, "parent_column_id"))));
                            constraint.ReferencedColumns.AddRange(keys.Select(k => columnName(number(k, "referenced_object_id"), number(k, "referenced_column_id"))));
                        }
                        else
                        {
                            constraint.ConstraintKind = type == "PK" ? ConstraintKind.PrimaryKey : ConstraintKind.Unique;
                            DataRow index = tables[4].Rows.Cast<DataRow>().First(r => number(r, "object_id") == parent && (string)r["name"] == name);
                            constraint.Columns.AddRange(tables[5].Rows.Cast<DataRow>()
                                .Where(r => number(r, "object_id") == parent && number(r, "index_id") == number(index, "index_id"))
                                .OrderBy(r => number(r, "key_ordinal")).Select(r => columnName(parent, number(r, "column_id"))));
                        }
                        item = constraint;
                        break;
                    case "V": item = new View(); break;
                    case "P": item = new StoredProcedure(); break;
                    case "FN": item = new ScalarFunction(); break;
                    case "TF": item = new TableValuedFunction(); break;
                    case "TR": item = new Trigger(); break;
                    default: continue;
                }
                item.Name = name;
                item.SchemaName = schema;
                string definition;
                if (modules.TryGetValue(id, out definition))
                    item.Definition = definition;
                database.Objects.Add(item);
            }
        }

        /// <summary>The DDL text of a column's type from sys.columns' sizes (nvarchar lengths are in bytes there).</summary>
        private static string TypeText(string name, int maxLength, int precision, int scale)
        {
            switch (name)
            {
                case "varchar":
                case "char":
                case "varbinary":
                case "binary":
                    return name + "(" + (maxLength == -1 ? "max" : maxLength.ToString()) + ")";
                case "nvarchar":
                case "nchar":
                    return name + "(" + (maxLength == -1 ? "max" : (maxLength / 2).ToString()) + ")";
                case "decimal":
                case "numeric":
                    return name + "(" + precision + "," + scale + ")";
                default:
                    return name;
            }
        }
    }
}
