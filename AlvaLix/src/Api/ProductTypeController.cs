/*
 * Serves authorized endpoints to list, save and delete product types and to list active products.
 * The full list projects each type into a new ProductType whose products are sorted by name. Save
 * picks insert or update from the Id and returns the refreshed list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using AlvaLix.Data;
using AlvaLix.Models;
using AlvaLix.Models.Entities;

namespace AlvaLix.Api {
    [Route("api/ProductType")]
    [ApiController]
    [Authorize]
    public class ProductTypeController : ControllerBase {

        private readonly ApplicationDbContext _context;

        public ProductTypeController(ApplicationDbContext context) {
            _context = context;
        }

        [HttpGet]
        [Route("GetList")]
        public ActionResult<List<ProductType>> GetList() {
            return Ok(_GetList());
        }

        [Route("Save")]
        [HttpPost]
        public ActionResult<List<ProductType>> Save(ProductType item) {
            _Save(item);
            return Ok(_GetList());
        }

        [Route("Delete/{id}")]
        [HttpDelete]
        public ActionResult Delete(int id) {
            _Delete(id);
            return Ok();
        }

        [Route("GetActiveList")]
        [HttpGet]
        public ActionResult<List<ProductType>> GetActiveList() {
            return Ok(_GetActiveList());
        }

        #region Utils

        private List<ProductType> _GetList() {
            return _context.ProductType.Include(x => x.Products).OrderBy(x => x.Name).Select(x => new ProductType() {
                Id = x.Id,
                Products = x.Products.OrderBy(p => p.Name).ToList(),
                Name = x.Name,
                Status = x.Status
            }).ToList();
        }

        private List<Product> _GetActiveList() {
            // Products with Status Deleted are left out, and ProductType is loaded so each result
            // carries its type.
            return _context.Product.Include(x => x.ProductType).Where(x => x.Status == Status.Active).OrderByDescending(x => x.ProductType).ThenBy(x => x.Name).ToList();
        }

        private void _Delete(int id) {
            // First throws when no type has this id, and the type's products are loaded so they
            // are available to the entity's Delete.
            _context.ProductType.Include(x => x.Products).First(x => x.Id == id).Delete();
            _context.SaveChanges();
        }

        private void _Save(ProductType item) {
            // As with products, Id 0 inserts and any other Id updates that row.
            if (item.Id == 0) {
                _context.Entry(item).State = EntityState.Added;
            } else {
                _context.Entry(item).State = EntityState.Modified;
            }
            _context.SaveChanges();
        }

        #endregion
    }
}
