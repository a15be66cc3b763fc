/*
 * Carries a request id for the error page and shows it only when it is non-empty.
 */
namespace AlvaLix.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
