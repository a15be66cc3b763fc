using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class ProductType : LogicDelete
    {
        [Key]
        public int Id { get; set; }

        [Display(Name = "Nombre")]
        [StringLength(150, ErrorMessage = "El nombre no puede superar los 150 caracteres")]
        [Required(ErrorMessage = "El nombre es requerido")]
        public string Name { get; set; }

        public IEnumerable<Product> Products { get; set; }

        /// <summary>
        /// Marks the category deleted and soft-deletes every product in Products, so the products
        /// must be loaded. Because this hides rather than overrides, a call through a LogicDelete
        /// reference runs only the base version.
        /// </summary>
        public new void Delete()
        {
            Status = Models.Status.Deleted;
            foreach (Product p in Products)
                p.Delete();
        }

        public ProductType()
        {
            Products = new List<Product>();
        }
    }
}
