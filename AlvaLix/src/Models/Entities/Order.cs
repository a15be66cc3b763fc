/*
 * A customer order opened on a table. OrderProducts holds its lines, and each line's Product price
 * feeds the total. Close stamps the end time and stores the total minus the discount. EndDateTime
 * has a private setter, so within this class Close is its only writer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace AlvaLix.Models.Entities
{
    public class Order
    {
        public Order() { }
        /// <summary>
        /// Starts an order at the current time with no lines and zero charge and discount. The name
        /// is built from the table's visible identification, for example "Orden Mesa 4".
        /// </summary>
        public Order(int boardId, int identification)
        {
            StartDateTime = DateTime.Now;
            BoardId = boardId;
            AmountCharged = 0;
            OrderProducts = new List<OrderProduct>();
            Name = "Orden Mesa " + identification;
            Discount = 0;
        }

        [Key]
        public int Id { get; set; }
        [StringLength(maximumLength: 100, ErrorMessage = "El nombre no puede superar los 100 caracteres")]
        [Display(Name = "Nombre")]
        [Required]
        public string Name { get; set; }
        [ForeignKey("Board")]
        public int BoardId { get; set; }
        [Display(Name = "Inicio")]
        public DateTime StartDateTime { get; set; }
        [Display(Name = "Fin")]
        public DateTime? EndDateTime { get; private set; }
        [Display(Name = "Descuento")]
        public double Discount { get; set; }
        [Display(Name = "Total")]
        public double AmountCharged { get; set; }
        public List<OrderProduct> OrderProducts { get; set; }

        /// <summary>
        /// Needs every line's Product to be loaded. It sums price times units and gives 0 for an
        /// empty list. For example, 2 units at 150 plus 1 unit at 80 gives 380.
        /// </summary>
        public double TotalAmount()
        {
            return OrderProducts.Sum(x => x.Product.Price * x.Units);
        }

        /// <summary>
        /// The charged amount is the total minus the discount, for example 380 - 30 = 350. The
        /// discount is not bounded here.
        /// </summary>
        public void Close()
        {
            EndDateTime = DateTime.Now;
            AmountCharged = TotalAmount() - Discount;
        }
    }
}
