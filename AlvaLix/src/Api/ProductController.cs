/*
 * Serves authorized HTTP endpoints for reading, saving, deleting and repricing products, all
 * through one injected ApplicationDbContext. Saving picks insert or update from the product's Id
 * and persists at once, then answers with every product type and its products. Deletion marks each
 * product through the entity's own Delete, and a single SaveChanges afterwards persists the whole
 * batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using AlvaLix.Data;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;

namespace AlvaLix.Api {
    [Route("api/Product")]
    [ApiController]
    [Authorize]
    public class ProductController : ControllerBase {

        /// <summary>
        /// One context per controller instance, so every helper sees the entities that earlier
        /// steps in the same request have tracked.
        /// </summary>
        private readonly ApplicationDbContext _context;

        #region Constructor
        public ProductController(ApplicationDbContext context) {
            _context = context;
        }
        #endregion

        #region Commands

        [HttpGet("{id}")]
        public ActionResult<Product> Get(int id) {
            // Find checks the context's tracked entities before querying the database; a missing
            // id answers 404.
            var product = _context.Product.Find(id);
            if (product == null) return NotFound("El producto no existe");
            return product;
        }

        [Route("Save")]
        [HttpPost]
        public ActionResult<List<ProductType>> Save(Product item) {
            _SaveProduct(item);
            // The response is the refreshed type list rather than the saved product, so the caller
            // can redraw the whole catalogue.
            return Ok(_GetTypeList());
        }

        [Route("Delete")]
        [HttpPost]
        public ActionResult Delete(List<int> items) {
            // Each id is only marked here; the one SaveChanges below writes all of them together.
            items.ForEach(id => _DeleteProduct(id));
            _context.SaveChanges();
            return Ok();
        }

        [Route("Delete/{id}")]
        [HttpDelete]
        public ActionResult Delete(int id) {
            _DeleteProduct(id);
            _context.SaveChanges();
            return Ok();
        }

        [Route("UpdatePrice")]
        [HttpPost]
        public ActionResult UpdatePrice(UpdatePriceViewModel viewModel) {
            // Contains becomes an IN filter, so Ids [3, 7] loads products 3 and 7, and ids with no
            // row are simply absent from the result.
            var list = _context.Product.Where(x => viewModel.Ids.Contains(x.Id)).ToList();
            list.ForEach(x => x.UpdatePrice(viewModel.Condition));
            return Ok(list);
        }

        [Route("SaveMany")]
        [HttpPost]
        public ActionResult SaveMany(List<Product> products) {
            _SaveProducts(products);
            return Ok();
        }

        #endregion

        #region Utils

        private void _DeleteProduct(int id) {
            _context.Product.Find(id).Delete();
        }

        private bool _ProductExists(int id) {
            return _context.Product.Any(e => e.Id == id);
        }

        private List<ProductType> _GetTypeList() {
            var list = _context.ProductType.Include(x => x.Products).OrderBy(x => x.Name).ToList();
            // Include does not order the child rows, so each type's products are sorted by name in
            // memory after loading.
            list.ForEach(x => x.Products = x.Products.OrderBy(p => p.Name));
            return list;
        }

        private void _SaveProduct(Product product) {
            // Id 0 means a new row: Id 0 is inserted, and Id 5 updates every column of row 5.
            if (product.Id == 0) {
                _context.Entry(product).State = EntityState.Added;
            } else {
                _context.Entry(product).State = EntityState.Modified;
            }
            _context.SaveChanges();
        }

        private void _SaveProducts(List<Product> products) {
            // Every item is marked Modified, so each one is updated and none is inserted.
            products.ForEach(x => _context.Entry(x).State = EntityState.Modified);
            _context.SaveChanges();
        }

        #endregion
    }
}
