/*
 * Values start at 1, so a default State of 0 matches no named member.
 */
namespace AlvaLix.Models.Entities {
    public enum State {
        Empty = 1,
        NotEmpty = 2,
        Hidden = 3
    }
}
