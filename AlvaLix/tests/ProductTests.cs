/*
 * Tests ProductController and ProductTypeController over a shared in-memory database. It covers
 * saving and soft deletion, price updates that preview before they store, and the cascade from a
 * deleted type to its products.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaLix.Api;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using Xunit;

namespace AlvaLix.Tests
{
    public class ProductTests
    {
        private readonly Db _db = new Db();

        private ProductController Products() => new ProductController(_db.Context());
        private ProductTypeController Types() => new ProductTypeController(_db.Context());

        [Fact]
        public void ProductsAreSavedReadAndSoftDeleted()
        {
            var typeId = Assert.Single(Db.Ok<List<ProductType>>(Types().Save(new ProductType { Name = "Bebidas" }).Result)).Id;
            Products().Save(new Product { Name = "Vino", TypeId = typeId, Price = 300 });
            Products().Save(new Product { Name = "Agua", TypeId = typeId, Price = 100 });
            // Each save returns the type list with its products sorted by name.
            var types = Db.Ok<List<ProductType>>(Products().Save(new Product { Name = "Cerveza", TypeId = typeId, Price = 200 }).Result);

            var products = Assert.Single(types).Products.ToList();
            Assert.Equal(new[] { "Agua", "Cerveza", "Vino" }, products.Select(x => x.Name));
            // Get returns an ActionResult<Product>, whose Value holds the product.
            Assert.Equal(200, Products().Get(products[1].Id).Value.Price);

            // Both the list overload and the single-id overload of Delete only set the status to
            // Deleted, so the rows stay.
            Products().Delete(new List<int> { products[0].Id, products[2].Id });
            Products().Delete(products[1].Id);
            Assert.All(_db.Context().Product, x => Assert.Equal(Status.Deleted, x.Status));
        }

        [Fact]
        public void UpdatePriceOnlyPreviewsAndSaveManyStores()
        {
            var agua = _db.AddProduct("Agua", 105);
            var vino = _db.AddProduct("Vino", 200);
            var condition = new UpdateCondition { Percent = 10, Round = 10 };

            // A 10% rise rounded to the nearest 10 gives 105 × 1.1 = 115.5 → 120 and 200 × 1.1 =
            // 220 → 220.
            var preview = Db.Ok<List<Product>>(Products().UpdatePrice(new UpdatePriceViewModel { Ids = new[] { agua.Id, vino.Id }, Condition = condition }));
            Assert.Equal(new[] { 120.0, 220.0 }, preview.Select(x => x.Price));
            // UpdatePrice only returns the new prices. The stored price is still 105 until
            // SaveMany is called.
            Assert.Equal(105, _db.Context().Product.Find(agua.Id).Price);

            Products().SaveMany(preview);
            Assert.Equal(new[] { 120.0, 220.0 }, _db.Context().Product.OrderBy(x => x.Id).Select(x => x.Price));
        }

        [Fact]
        public void DeletingATypeSoftDeletesItsProductsAndLeavesTheActiveList()
        {
            var flan = _db.AddProduct("Flan", 30, "Postres");
            var agua = _db.AddProduct("Agua", 100, "Bebidas");
            // The active list is flat and sorted by product name across all types.
            Assert.Equal(new[] { "Agua", "Flan" }, Db.Ok<List<Product>>(Types().GetActiveList().Result).Select(x => x.Name));

            // Deleting the type also marks its products as Deleted.
            Types().Delete(flan.TypeId);

            var types = Db.Ok<List<ProductType>>(Types().GetList().Result);
            // GetList still includes deleted types, sorted by name, and each comes with its
            // products.
            Assert.Equal(new[] { "Bebidas", "Postres" }, types.Select(x => x.Name));
            Assert.Equal(Status.Deleted, types[1].Status);
            Assert.Equal(Status.Deleted, Assert.Single(types[1].Products).Status);
            Assert.Equal(agua.Id, Assert.Single(Db.Ok<List<Product>>(Types().GetActiveList().Result)).Id);
        }
    }
}
