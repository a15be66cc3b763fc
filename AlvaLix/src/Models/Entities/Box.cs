/*
 * A dated cash box. Its two methods compare only year and month, the day is ignored, to decide how
 * a movement date relates to the box's period.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace AlvaLix.Models.Entities
{
    public class Box
    {
        public Box() { }
        [Key]
        [Required]
        public int Id { get; set; }
        [Display(Name = "Fecha")]
        [Required(ErrorMessage = "Ingrese una fecha válida")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Returns true when the movement falls in a later month, either in a later year or in the
        /// same year. For example, a box in month 3 with a movement in month 5 of the same year
        /// gives true, and a movement in month 3 gives false.
        /// </summary>
        public bool HaveToOpenAndClose(DateTime movementDate)
        {
            if( this.Date.Year < movementDate.Date.Year)
                return true;
            if( this.Date.Month < movementDate.Date.Month)
                return this.Date.Year == movementDate.Date.Year;
            return false;
        }

        /// <summary>
        /// Works like HaveToOpenAndClose but uses &lt;=, so a movement in the box's own month is
        /// also admitted.
        /// </summary>
        public bool AdmitNewMovement(DateTime movementDate)
        {
            if (this.Date.Year < movementDate.Date.Year)
                return true;
            if (this.Date.Month <= movementDate.Date.Month)
                return this.Date.Year == movementDate.Date.Year;
            return false;
        }
    }
}
