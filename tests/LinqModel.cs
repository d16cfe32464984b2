/*
 * Maps two tables to classes for LINQ to SQL through attributes. The context exposes both tables
 * as Table fields, each entity's public fields become columns, and an order's CustomerId joins it
 * to the customer with that primary key.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Tests.LinqModel
{
    /// <summary>A LINQ to SQL model of the sample Shop database's tables.</summary>
    [Database(Name = "Shop")]
    public class ShopContext : DataContext
    {
        public ShopContext() : base(string.Empty) { }

        public Table<Customer> Customers;
        public Table<Order> Orders;
    }

    [Table(Name = "Sales.Customers")]
    public class Customer
    {
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")] public int Id;
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)] public string Name;
        [Column(DbType = "VarChar(200)")] public string Email;
    }

    [Table(Name = "[Sales].[Orders]")]
    public class Order
    {
        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave Id out of inserts and read the database's value
        /// back afterwards.
        /// </summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL IDENTITY", IsDbGenerated = true)] public int Id;
        [Column] public int CustomerId;
        [Column(DbType = "Decimal(10, 2)")] public decimal? Total;
        [Association(Name = "FK_Orders_Customers", ThisKey = "CustomerId", OtherKey = "Id", IsForeignKey = true)] public Customer Customer;
    }
}
