/*
 * Describes an email sender that has a sender address, content and a list of attachments, and
 * sends asynchronously with a password.
 */
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Library.Common
{
    public interface IEmailHandler
    {
        ICollection<string> Attachments { get; set; }
        string MailContent { get; set; }
        MailAddress SenderEmailAddress { get; set; }

        Task SendToPeldetixAsync(string password);
    }
}
