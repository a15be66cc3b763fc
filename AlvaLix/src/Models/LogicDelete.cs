/*
 * Soft-delete base class. Entities change a Status flag instead of being removed, and they start
 * Active.
 */
using AlvaLix.Models.Entities;

namespace AlvaLix.Models
{
    public class LogicDelete
    {
        public Status Status { get; set; }

        public LogicDelete()
        {
            Status = Status.Active;
        }

        public void Delete()
        {
            Status = Status.Deleted;
        }
        public void Restore()
        {
            Status = Status.Active;
        }
    }
}
