/*
 * Posted order request: the target table id and the products with unit counts.
 */
using System.Collections.Generic;

namespace AlvaLix.Models.ViewModels
{
    public class OrderDto
    {
        public int BoardId { get; set; }
        public List<ProductDto> Products { get; set; }
    }
}
