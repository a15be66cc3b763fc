/*
 * An expense category with a required description. It inherits a soft-delete Status from
 * LogicDelete.
 */
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class ExpenseType : LogicDelete 
    {
        [Key]
        public int Id { get; set; }

        [Required(ErrorMessage = "La descripcion es requerida")]
        [Display(Name = "Descripción")]
        [StringLength(150, ErrorMessage = "La descripcion no puede superar los 150 caracteres")]
        public string Description { get; set; }
        

    }
}
