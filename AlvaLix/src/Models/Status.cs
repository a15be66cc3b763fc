/*
 * Deleted is 0, so a default Status is Deleted, and active listings filter on Active.
 */
namespace AlvaLix.Models {
    public enum Status {
        Deleted,
        Active
    }
}
