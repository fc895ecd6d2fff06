/*
 * Builds a draft email with the cart's saved audio files attached, writes it as an .eml file
 * marked unsent, and opens that file with its registered program so the user can send it.
 * SendEmail loads the sender, subject and body through EmailInfoService before OpenEmailClient
 * runs. That order matters because OpenEmailClient reads MailInfo. Save writes the message through
 * internal System.Net.Mail members reached by reflection.
 */
using TelreTor.Models;
using TelreTor.Services.FileIO;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace TelreTor.Services.EmailServices
{
    public class EmailService
    {
        #region member variables
        private global::Models.MailInfo MailInfo;
        #endregion
        #region CTORs
        public EmailService()
        {
        }
        #endregion
        public void SendEmail(ObservableCollection<CartItem> cartItems)
        {
            string email_client = GetMailClient();
            System.Console.WriteLine(email_client);
            EmailInfoService emailInfoService = new EmailInfoService();
            MailInfo = emailInfoService.OpenMailInfo();
            OpenEmailClient(cartItems);
        }
        /// <summary>
        /// Reads the default value of the machine-wide mail-client key. SendEmail only writes it to
        /// the console.
        /// </summary>
        string GetMailClient()
        {
            RegistryKey localMachine = Registry.LocalMachine;
            // OpenSubKey returns null when the key is absent, and then there is no client to name.
            RegistryKey mailKey = localMachine.OpenSubKey(@"SOFTWARE\Clients\Mail");
            if (mailKey == null) return "";
            string mailClient = (string)mailKey.GetValue("");
            mailKey.Close();
            return mailClient;
        }
        void OpenEmailClient(ObservableCollection<CartItem> cartItems)
        {
            var message = new MailMessage();
            // MailAddress throws when From is not a valid address, so the settings must hold one.
            message.From = new MailAddress(MailInfo.From);
            message.Subject = MailInfo.Subject;
            message.IsBodyHtml = true;
            message.Body = MailInfo.Message;

            foreach (CartItem cartItem in cartItems)
            {
                // Items whose saved path does not exist are skipped without notice, so items never
                // saved add no attachment.
                if (File.Exists(cartItem.ItemSaveBinCompletePath))
                    message.Attachments.Add(new Attachment(cartItem.ItemSaveBinCompletePath));
            }
            SpecialFoldersService specialFolderService = new SpecialFoldersService();
            // The path is fixed, so each send overwrites the previous send.eml.
            string emlPath = specialFolderService.GetAllUserAppsFolder() + @"\send.eml";
            Save(message, emlPath);
            // Disposing the message closes the attached files.
            message.Dispose();
            // Starting a file path opens it in the program registered for .eml files.
            Process.Start(emlPath);
        }
        public static void Save(MailMessage message, string filename)
        {
            var markAsUnsent = true;

            using (var fileStream = File.Open(filename, FileMode.Create))
            {
                if (markAsUnsent)
                {
                    var binaryWriter = new BinaryWriter(fileStream);
                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix. This
                    // header line comes before the message, so mail programs that honor X-Unsent
                    // open the file as an unsent draft.
                    binaryWriter.Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
                }

                // MailWriter, its one-Stream constructor and MailMessage's three-argument Send are
                // internal. If the runtime lacks them, the lookups return null and the calls that
                // follow throw.
                var assembly = typeof(SmtpClient).Assembly;
                var mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");

                var mailWriterConstructor = mailWriterType.GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new[] { typeof(Stream) }, null);

                var mailWriter = mailWriterConstructor.Invoke(new object[] { fileStream });

                var sendMethod = typeof(MailMessage).GetMethod("Send",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                sendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new[] { mailWriter, true, true }, null);

                var closeMethod = mailWriter.GetType().GetMethod("Close",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                // Closing the mail writer finishes the message before the using block closes the
                // file.
                closeMethod.Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);
            }
        }
    }
}
