/*
 * An image entry with a required name and a Selected flag.
 */
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class PlaceImage
    {
        [Key]
        public int Id { get; set; }
        [Required(ErrorMessage = "La imagen es requerida")]
        public string ImgName { get; set; }
        public bool Selected { get; set; }
    }
}
