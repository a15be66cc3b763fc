/*
 * A product row for order entry. The two-argument constructor starts Units at zero.
 */
namespace AlvaLix.Models.ViewModels
{
    public class ProductDto
    {
        public ProductDto() { }
        public ProductDto(int id, string name)
        {
            Id = id;
            Name = name;
            Units = 0;
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Units { get; set; }

    }
}
