/*
 * A restaurant table entity with a screen position, a state and the order currently open on it.
 * The open order is kept out of the database, while closed orders build up in Orders. Close is the
 * step that moves the open order into that history.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlvaLix.Models.Entities
{
    public class Board
    {
        public Board()
        {
            State = State.Empty;
            Orders = new List<Order>();
        }
        [Key]
        [Required(ErrorMessage = "El número es requerido")]
        public int Id { get; set; }
        [Display(Name = "Identificación")]
        [Required(ErrorMessage = "Identificacion requerida")]
        [Description("Se utilizará para identificar visualmente a cada mesa. Es a elección del usuario y no afecta en el funcionamiento del sistema. Ejemplos: 1, 2, 3, 4")]
        public int Identification { get; set; }
        public List<Order> Orders { get; set; }
        [NotMapped]
        public Order Order { get; set; }
        
        public double Top { get; set; }
        public double Left{ get; set; }
        /// <summary>
        /// The foreign key is placed on State, so each state value also serves as the key of a
        /// BoardColor row. That lets every table in the same state share one color set.
        /// </summary>
        [ForeignKey("Color")]
        public State State { get; set; }
        public BoardColor Color { get; set; }

        /// <summary>
        /// Needs Order to be set beforehand. Order.Close stamps its end time and charged amount,
        /// and only then is the order appended to the history.
        /// </summary>
        public void Close()
        {
            this.State = State.Empty;
            this.Order.Close();
            Orders.Add(this.Order);
        }

    }
}
