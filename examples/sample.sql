-- Sample databases for the SQL Server stand-in: Shop, and ShopCopy, an older version of it.
CREATE DATABASE Shop
GO
USE Shop
GO
CREATE SCHEMA Sales
GO
CREATE TABLE Sales.Customers (Id int NOT NULL, Name nvarchar(100) NOT NULL, Email varchar(200) NULL, CONSTRAINT PK_Customers PRIMARY KEY (Id))
CREATE TABLE Sales.Orders (Id int IDENTITY(1,1) NOT NULL, CustomerId int NOT NULL, Total decimal(10,2) NULL,
    CONSTRAINT PK_Orders PRIMARY KEY (Id), CONSTRAINT FK_Orders_Customers FOREIGN KEY (CustomerId) REFERENCES Sales.Customers (Id))
GO
CREATE VIEW Sales.BigOrders AS SELECT Id, Total FROM Sales.Orders WHERE Total > 100
GO
CREATE PROCEDURE dbo.GetCustomer @Id int AS SELECT * FROM Sales.Customers WHERE Id = @Id
GO
CREATE DATABASE ShopCopy
GO
USE ShopCopy
GO
CREATE SCHEMA Sales
GO
CREATE TABLE Sales.Customers (Id int NOT NULL, Name nvarchar(50) NOT NULL, Phone varchar(20) NULL, CONSTRAINT PK_Customers PRIMARY KEY (Id))
CREATE TABLE dbo.Legacy (Id int NOT NULL)
GO
