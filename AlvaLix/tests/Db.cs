/*
 * A per-test database fixture with small helpers that seed rows outside the controllers, so tests
 * can set up states the controllers would refuse. A test creates a Db, saves through Add,
 * AddProduct or SetBoxDate, and reads results with Ok.
 */
using System;
using System.Linq;
using AlvaLix.Data;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace AlvaLix.Tests
{
    /// <summary>
    /// One SQLite database in memory, created with the program's own model and seed rows. Each
    /// Context() is a new context on it, as each request gets its own in the site.
    /// </summary>
    public class Db : IDisposable
    {
        /// <summary>
        /// The in-memory SQLite database lives only while this connection stays open. It is opened
        /// in the constructor and closed in Dispose, which drops all data.
        /// </summary>
        private readonly SqliteConnection _connection = new SqliteConnection("DataSource=:memory:");

        /// <summary>
        /// Computed once from today's date. For example, on 17 May this is 1 May, and LastMonth is
        /// 1 April.
        /// </summary>
        public static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        public static readonly DateTime LastMonth = ThisMonth.AddMonths(-1);

        public Db()
        {
            _connection.Open();
            // The schema and the seeded colours, box and boards are created once, when the
            // database is built.
            Context().Database.EnsureCreated();
        }

        public ApplicationDbContext Context()
        {
            return new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(_connection).Options);
        }

        public T Add<T>(T entity) where T : class
        {
            using (var context = Context())
            {
                context.Add(entity);
                context.SaveChanges();
            }
            // After SaveChanges the generated Id is set on the passed object, so callers can use
            // it.
            return entity;
        }

        public Product AddProduct(string name, double price, string typeName = "Bebidas")
        {
            using (var context = Context())
            {
                // An existing type with the same name is reused, so repeated calls group products
                // under one type.
                var type = context.ProductType.FirstOrDefault(x => x.Name == typeName) ?? new ProductType { Name = typeName };
                var product = new Product { Name = name, Price = price, ProductType = type };
                context.Product.Add(product);
                context.SaveChanges();
                return product;
            }
        }

        public void SetBoxDate(DateTime date)
        {
            using (var context = Context())
            {
                // The seed creates exactly one box, so First always finds it.
                context.Box.First().Date = date;
                context.SaveChanges();
            }
        }

        public static T Ok<T>(IActionResult result)
        {
            // Fails the test unless the result is an OkObjectResult, then casts its value to the
            // type the caller expects.
            return (T)Assert.IsType<OkObjectResult>(result).Value;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
