/*
 * Input for a bulk price change. Ids selects the products and Condition says how
 * Product.UpdatePrice adjusts each one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.ViewModels
{
    public class UpdatePriceViewModel
    {
        public IEnumerable<int> Ids { get; set; }
        public UpdateCondition Condition { get; set; }
        
    }
    public class UpdateCondition
    {
        [Display(Name = "Porcentaje")]
        public Double Percent { get; set; }
        [Required]
        [Display(Name = "Ajuste Por Precio")]
        public bool PriceCondition { get; set; }
        [Display(Name = "Monto")]
        public Double Amount { get; set; }
        /// <summary>
        /// Keeps the modulo divisor in Product.UpdatePrice between 1 and 100, but only when model
        /// validation runs.
        /// </summary>
        [Range(1, 100)]
        [Display(Name = "Factor de redondeo")]
        public int Round { get; set; }
    }
}
