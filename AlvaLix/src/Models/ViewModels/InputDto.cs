/*
 * One row of a money-movement listing. The date is held both as DateTime and as display strings,
 * including DateForDTP. Position and ReadOnly support ordering and locking rows.
 */
using System;

namespace AlvaLix.Models.ViewModels
{
    public class InputDto
    {
        public int Id { get; set; }
        public int Position { get; set; }
        public string Type { get; set; }
        public DateTime DateTime { get; set; }
        public String Date { get; set; }
        public string Time { get; set; }
        public double Amount { get; set; }
        public string Description { get; set; }
        public string DateForDTP { get; set; }
        public bool ReadOnly { get; set; }
    }
}
