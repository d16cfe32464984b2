/*
 * Builds the wizard's Database description from the LINQ to SQL DataContext type chosen on the
 * control, using only its attribute mapping and without connecting to a server. Reverse walks the
 * mapped tables in order and adds schemas, tables, primary keys and foreign keys to one Database,
 * reporting progress for each table. SplitName turns each mapped table name into a schema and a
 * name, and ColumnOf turns each mapped data member into a column.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.MsSql;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Источник данных мастера: структура базы данных по модели LINQ to SQL.
	/// </summary>
	internal sealed class LinqToSqlDataSource : IDataSource
	{
		private readonly LinqToSqlDataSourceControl control = new LinqToSqlDataSourceControl();

		public Control UserControl
		{
			get { return this.control; }
		}

		public bool IsAvailable
		{
			get { return this.control.SelectedDataContext != null; }
		}

		public string FriendlyName
		{
			get { return this.control.SelectedDataContext.Type.FullName; }
		}

		/// <summary>
		/// Tables, columns, primary keys, and foreign keys from the associations of the DataContext's mapping.
		/// </summary>
		public Database Reverse(IProgress reverseProgress)
		{
			reverseProgress.Start(true);
			MetaModel model = new AttributeMappingSource().GetModel(this.control.SelectedDataContext.Type);
			Database database = new Database { Name = model.DatabaseName };
			// Progress is 100 * i / Count before table i, so with four tables the bar shows 0, 25,
			// 50 and 75, and End brings it to 100.
			List<MetaTable> tables = model.GetTables().ToList();
			for (int i = 0; i < tables.Count; i++)
			{
				string[] name = LinqToSqlDataSource.SplitName(tables[i].TableName);
				reverseProgress.Progress(Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LinqToSqlDataSourceControl", "reverseTable", "Table {0} is read", tables[i].TableName), 100 * i / tables.Count);
				// The dbo schema gets no Schema object; any other schema is added once, on the
				// first table that uses it.
				if (name[0] != "dbo" && !database.Objects.OfType<Schema>().Any(s => s.Name == name[0]))
				{
					database.Objects.Add(new Schema { Name = name[0] });
				}

				Table table = new Table { SchemaName = name[0], Name = name[1] };
				// Association members are navigation properties rather than columns, so they are
				// left out here and read below as foreign keys.
				List<MetaDataMember> members = tables[i].RowType.PersistentDataMembers.Where(m => !m.IsAssociation).ToList();
				foreach (MetaDataMember member in members)
				{
					table.Columns.Add(LinqToSqlDataSource.ColumnOf(member));
				}
				database.Objects.Add(table);

				if (members.Any(m => m.IsPrimaryKey))
				{
					// The key takes every primary key member in mapping order, under PK_ plus the
					// table name, for example PK_Orders.
					Constraint key = new Constraint { Name = "PK_" + name[1], SchemaName = name[0], TableName = name[1], ConstraintKind = ConstraintKind.PrimaryKey };
					key.Columns.AddRange(members.Where(m => m.IsPrimaryKey).Select(m => m.MappedName));
					database.Objects.Add(key);
				}

				foreach (MetaAssociation association in tables[i].RowType.Associations.Where(a => a.IsForeignKey))
				{
					string[] referenced = LinqToSqlDataSource.SplitName(association.OtherType.Table.TableName);
					Constraint key = new Constraint
					{
						Name = "FK_" + name[1] + "_" + referenced[1],
						SchemaName = name[0],
						TableName = name[1],
						ConstraintKind = ConstraintKind.ForeignKey,
						ReferencedSchema = referenced[0],
						ReferencedTable = referenced[1]
					};
					// ThisKey and OtherKey list matching members in the same order, so the n-th
					// column refers to the n-th referenced column; Orders pointing at Customers
					// gives FK_Orders_Customers.
					key.Columns.AddRange(association.ThisKey.Select(m => m.MappedName));
					key.ReferencedColumns.AddRange(association.OtherKey.Select(m => m.MappedName));
					database.Objects.Add(key);
				}
			}
			reverseProgress.End();
			return database;
		}

		/// <summary>
		/// "[Sales].[Orders]", "Sales.Orders" or "Orders" (in dbo).
		/// </summary>
		private static string[] SplitName(string tableName)
		{
			// Brackets are dropped before splitting, and with more than two parts only the last
			// two are kept: "db.Sales.Orders" gives Sales and Orders, while "Orders" gives dbo and
			// Orders.
			string[] parts = tableName.Replace("[", string.Empty).Replace("]", string.Empty).Split('.');
			return parts.Length > 1 ? new[] { parts[parts.Length - 2], parts[parts.Length - 1] } : new[] { "dbo", parts[0] };
		}

		/// <summary>
		/// The type and length from the column's database type ("NVarChar(50) NOT NULL"), else from
		/// its CLR type; NOT NULL there, else the member's nullability.
		/// </summary>
		private static Column ColumnOf(MetaDataMember member)
		{
			string dbType = member.DbType ?? string.Empty;
			// The regex takes the leading type word and an optional size in parentheses, so
			// "Decimal(18, 2) NOT NULL" becomes decimal(18,2) once spaces are removed and the case
			// is lowered. With no DbType the CLR type decides, with int? unwrapped to int, and any
			// type not listed becomes int.
			Match type = Regex.Match(dbType, @"^\s*(\w+)\s*(\([^)]*\))?");
			Type clrType = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
			string dataType = type.Success
				? (type.Groups[1].Value + type.Groups[2].Value).Replace(" ", string.Empty).ToLowerInvariant()
				: clrType == typeof(string) ? "nvarchar(4000)" : clrType == typeof(long) ? "bigint" : clrType == typeof(bool) ? "bit"
				: clrType == typeof(DateTime) ? "datetime" : clrType == typeof(decimal) ? "decimal(18,2)" : clrType == typeof(Guid) ? "uniqueidentifier"
				: clrType == typeof(double) ? "float" : clrType == typeof(byte[]) ? "varbinary(max)" : "int";
			// NOT NULL anywhere in DbType overrides the member, so "Int NOT NULL" on an int?
			// member gives a non-nullable column; with no DbType, CanBeNull decides.
			bool nullable = dbType.IndexOf("NOT NULL", StringComparison.OrdinalIgnoreCase) < 0 && member.CanBeNull;
			return new Column { Name = member.MappedName, DataType = dataType, Nullable = nullable };
		}
	}
}
