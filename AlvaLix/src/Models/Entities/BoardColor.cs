/*
 * Holds one set of CSS-style color strings for each table state, each capped at 20 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlvaLix.Models.Entities
{
    public class BoardColor
    {
        /// <summary>
        /// The key is a State value, which gives one color row per state. Board.State points here.
        /// </summary>
        [Key]
        public State Id { get; set; }
        [StringLength(20, ErrorMessage = "El codigo de color no puede superar los 20 caracteres")]
        public string Color { get; set; }
        [StringLength(20, ErrorMessage = "El codigo de color no puede superar los 20 caracteres")]
        public string BackgroundColor { get; set; }
        [StringLength(20, ErrorMessage = "El codigo de color no puede superar los 20 caracteres")]
        public string BorderColor { get; set; }
    }
}
