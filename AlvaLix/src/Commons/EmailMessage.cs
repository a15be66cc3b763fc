namespace AlvaLix.Commons {
    /// <summary>
    /// Message handed to IEmailService.Send; nothing in these files builds one yet.
    /// </summary>
    public class EmailMessage {
    }
}
