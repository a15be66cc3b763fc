/*
 * A dated income entry outside of orders. Unlike Expense it has no type, and its description is
 * required. The amount must be zero or more.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class ExtraInput

    {
        [Key]
        [Required]
        public int Id { get; set; }

        [Display(Name = "Monto")]
        [Required(ErrorMessage = "El monto no puede ser nulo")]
        [Range(0, Double.MaxValue, ErrorMessage = "El monto debe ser positivo")]
        public double Amount { get; set; }

        [Display(Name = "Fecha")]
        [Required(ErrorMessage = "Ingrese una fecha válida")]
        public DateTime Date { get; set; }

        [StringLength(150, ErrorMessage = "La descripción no puede superar los 150 caracteres")]
        [Required(ErrorMessage = "La descripción es requerida")]
        [Display(Name = "Descripción")]
        public string Description { get; set; }

    }
}
