/*
 * A dated expense with a required type, an amount and an optional description. The amount must lie
 * between zero and Double.MaxValue, so zero passes validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlvaLix.Models.Entities
{
    public class Expense
    {
        [Key]
        [Required]
        public int Id { get; set; }
        /// <summary>
        /// Foreign key to ExpenseType. The ForeignKey attribute names the navigation property that
        /// follows.
        /// </summary>
        [Display(Name = "Tipo")]
        [Required(ErrorMessage = "El tipo de gasto es requerido")]
        [ForeignKey("ExpenseType")]
        public int ExpenseTypeId { get; set; }
        public ExpenseType ExpenseType { get; set; }

        [Display(Name = "Monto")]
        [Required(ErrorMessage = "El monto no puede ser nulo")]
        [Range(0, Double.MaxValue, ErrorMessage = "El monto debe ser positivo")]
        public double Amount { get; set; }

        [Display(Name = "Fecha")]
        [Required(ErrorMessage = "Ingrese una fecha válida")]
        public DateTime Date { get; set; }

        [StringLength(150, ErrorMessage = "La descripción no puede superar los 150 caracteres")]
        [Display(Name = "Descripción")]
        public string Description { get; set; }

    }
}
