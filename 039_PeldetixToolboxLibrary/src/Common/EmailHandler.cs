using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Library.Common
{
    /// <summary>
    /// Support mail to Peldetix: the sender's address, the text and the attached files go over the
    /// support SMTP account. The attachments are copied, so files added to <see cref="Attachments"/>
    /// do not reach the caller's list. The account's host, port and address are placeholders
    /// (the real account is not in the source); a run points them at its own server.
    /// </summary>
    public class EmailHandler : IEmailHandler
    {
        public static string SmtpHost { get; set; } = "mail.vendor.example";

        public static int SmtpPort { get; set; } = 587;

        public static bool EnableSsl { get; set; } = true;

        public static string SupportAddress { get; set; } = "support@vendor.example";

        public EmailHandler(string senderEmail, string mailContent, IEnumerable<string> attachments)
        {
            SenderEmailAddress = new MailAddress(senderEmail);
            MailContent = mailContent;
            Attachments = new List<string>(attachments ?? Enumerable.Empty<string>());
        }

        public ICollection<string> Attachments { get; set; }

        public string MailContent { get; set; }

        public MailAddress SenderEmailAddress { get; set; }

        /// <summary>
        /// True for a plain address such as "name@host.tld"; a display name, spaces or a missing
        /// part make it false.
        /// </summary>
        public static bool IsEmail(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            try
            {
                var address = new MailAddress(value);
                return address.Address == value && address.Host.Contains('.');
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public async Task SendToPeldetixAsync(string password)
        {
            using (var message = new MailMessage(SenderEmailAddress, new MailAddress(SupportAddress)))
            using (var client = new SmtpClient(SmtpHost, SmtpPort))
            {
                message.Subject = "T-Base support request from " + SenderEmailAddress.Address;
                message.Body = MailContent ?? string.Empty;
                message.ReplyToList.Add(SenderEmailAddress);
                foreach (var file in Attachments)
                {
                    message.Attachments.Add(new Attachment(file));
                }

                client.EnableSsl = EnableSsl;
                client.Credentials = new NetworkCredential(SupportAddress, password);
                await client.SendMailAsync(message);
            }
        }
    }
}
