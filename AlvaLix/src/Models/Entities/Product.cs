/*
 * A product with a name, a category, a price and a food-list flag, soft-deletable through
 * LogicDelete. UpdatePrice changes the price either by a fixed amount or by a percentage snapped
 * to a multiple of Round.
 */
using AlvaLix.Models.ViewModels;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlvaLix.Models.Entities
{
    public class Product : LogicDelete
    {
        [Key]
        public int Id { get; set; }

        [Display(Name = "Nombre")]
        [Required(ErrorMessage = "El nombre es requerido")]
        [StringLength(150, ErrorMessage = "El nombre no puede superar los 150 caracteres")]
        public string Name { get; set; }

        [ForeignKey("ProductType")]
        [Display(Name = "Categoría")]
        public int TypeId { get; set; }

        [Display(Name = "Categoría")]
        public ProductType ProductType { get; set; }

        [DataType(DataType.Currency, ErrorMessage = "El precio debe ser un numero")]
        [Display(Name = "Precio")]
        [Required(ErrorMessage = "El precio es requerido")]
        public double Price { get; set; }

        [Display(Name = "Incluir en la lista de comidas")]
        [Required]
        public bool IsFood { get; set; }

        /// <summary>
        /// With PriceCondition set, it adds Amount and returns without rounding. Otherwise it adds
        /// the percentage, rounded with Math.Round, then snaps the price to a multiple of Round,
        /// going up when the remainder is above 2 and down otherwise. For example, 100 at 15% with
        /// Round 10 gives 115, the remainder 5 gives 120. At 12% it gives 112, and the remainder 2
        /// gives 110.
        /// </summary>
        public void UpdatePrice(UpdateCondition condition)
        {
            if (condition.PriceCondition)
            {
                Price = Price + condition.Amount;
                return;
            }

            Price = Price + Math.Round(Price * condition.Percent / 100);

            double remainder = Price % condition.Round;
            if (remainder > 2)
                Price = Price + condition.Round - remainder;
            else
                Price = Price - remainder;

        }
    }
}
