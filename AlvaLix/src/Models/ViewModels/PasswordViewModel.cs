/*
 * Form for changing a password. The Compare rule makes ConfirmPassword match NewPassword. None of
 * the fields is marked as required.
 */
using System.ComponentModel.DataAnnotations;
	
namespace AlvaLix.Models.ViewModels
{
    public class PasswordViewModel
    {
        [Display(Name = "Contraseña actual")]
        public string OldPassword { get; set; }
        [Display(Name = "Nueva Contraseña")]
        public string NewPassword { get; set; }
        [Compare("NewPassword", ErrorMessage = "Las contraseñas no coinciden.")]
        [Display(Name = "Confirmar nueva contraseña")]
        public string ConfirmPassword { get; set; }
    }
}
