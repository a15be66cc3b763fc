/*
 * Groups product rows under a category name for order entry. The constructor just stores both
 * values.
 */
using System.Collections.Generic;

namespace AlvaLix.Models.ViewModels
{
    public class OrderProductListDto
    {
        public OrderProductListDto() { }

        public OrderProductListDto(string typeName, IEnumerable<ProductDto> products)
        {
            TypeName = typeName;
            Products = products;
        }
        public IEnumerable<ProductDto> Products { get; set; }
        public string TypeName { get; set; }
    }
}
