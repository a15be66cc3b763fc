/*
 * One line of an order that links an order to a product with a unit count. Both constructors start
 * the line as not served.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AlvaLix.Models.Entities
{
    public class OrderProduct
    {
        public OrderProduct()
        {
            Units = 0;
            Served = false;
        }
        /// <summary>
        /// Sets only the key values. The Product navigation stays null until it is loaded, and
        /// Order.TotalAmount depends on it being loaded.
        /// </summary>
        public OrderProduct(int orderId, int productId, int units)
        {
            OrderId = orderId;
            ProductId = productId;
            Units = units;
            Served = false;
        }
        [Key]
        public int Id { get; set; }
        [ForeignKey("Order")]
        public int OrderId { get; set; }
        [ForeignKey("Product")]
        public int ProductId { get; set; }
        public Product Product { get; set; }
        public int Units { get; set; }
        public bool Served { get; set; }
    }
}
