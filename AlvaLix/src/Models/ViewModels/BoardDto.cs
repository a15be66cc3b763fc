/*
 * A table shape sent to views. Identification is a string here while Board uses an int, and Order
 * carries the currently open order.
 */
using AlvaLix.Models.Entities;

namespace AlvaLix.Models.ViewModels
{
    public class BoardDto
    {
        public BoardDto() { }

        public BoardDto(
            int id, 
            string identification,
            double top, 
            double left, 
            State state,
            Order order
            )
        {
            this.Id = id;
            this.Identification = identification;
            this.Top = top;
            this.Left = left;
            this.State = state;
            this.Order = order;
        }
        public int Id { get; set; }
        public string Identification { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
        public State State { get; set; }
        public Order Order { get; set; }
        
    }
}
