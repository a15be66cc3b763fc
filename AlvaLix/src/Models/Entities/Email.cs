/*
 * Stores one email address, which is required, must be well formed and holds at most 150
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class Email
    {
        [Key]
        public int Id { get; set; }
        [Required(ErrorMessage = "El email es requerido.")]
        [StringLength(maximumLength: 150, ErrorMessage = "El email no puede superar los 150 caracteres.")]
        [EmailAddress(ErrorMessage = "Ingrese una dirección de email válida.")]
        [Display(Name = "Direccion de Email")]
        public string EmailAddress { get; set; }
    }
}
