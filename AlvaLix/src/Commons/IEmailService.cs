/*
 * Declares a single operation that sends an EmailMessage, leaving delivery to implementations.
 */
using MimeKit;
using MailKit.Security;

namespace AlvaLix.Commons {
    public interface IEmailService {

        void Send(EmailMessage emailMessage);
    }
}
