/*
 * Builds and sends one plain-text, high-priority email from command-line arguments, then prints
 * "MailMSG:OK" or "MailMSG:Failure". Main reads the sender, encrypted password, SMTP host, port,
 * recipients, subject and body from fixed argument positions, and calls DeCode to recover the
 * password before the SMTP login.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Security.Cryptography;

/// <summary>
/// MailTo.exe can sent email message to user using assign account
/// </summary>
namespace MailTo
{
    class Program
    {
        static void Main(string[] args)
        {
            MailMessage mailMessage = new MailMessage();
            Program PGM = new Program();
            string mailBody = "";
            // Every argument from index 8 on is a body word, and each gets a space in front of it,
            // so "a","b" gives " a b".
            for (int i = 8; i < args.Length; i++)
            {
                mailBody = mailBody + " " + args[i];
            }

            // Underscores stand for spaces, so a name or subject with spaces fits in one argument.
            string MailFromName = args[0].Replace("_", " ");
            string MailSubject = args[7].Replace("_", " ");

            // Recipients are separated by semicolons; empty pieces, such as the one after a
            // trailing ";", are skipped.
            string[] sArray = args[6].Split(';');
            if (sArray.Length == 1)
            {
                mailMessage.To.Add(args[6]);
            }
            else
            {
                for (int i = 0; i < sArray.Length; i++)
                {
                    if (sArray[i] != "")
                        mailMessage.To.Add(sArray[i]);
                }             
            }

            mailMessage.From = new MailAddress(args[1], MailFromName, System.Text.Encoding.UTF8);
            mailMessage.Subject = MailSubject;
            mailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
            mailMessage.Body = mailBody;
            mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
            mailMessage.IsBodyHtml = false;
            mailMessage.Priority = MailPriority.High;
            SmtpClient client = new SmtpClient();
            client.Credentials = new System.Net.NetworkCredential(args[1], PGM.DeCode(args[2]));
            // Convert.ToInt16 throws if the text is not a number in the Int16 range.
            client.Port = Convert.ToInt16(args[4]);
            client.Host = args[3];
            // Only the exact text "25" turns SSL off; every other port value uses SSL.
            if (args[4] == "25")
                client.EnableSsl = false;
            else
                client.EnableSsl = true;

            // Only an SmtpException is reported as a failure; any other exception ends the program
            // unhandled.
            try
            {
                client.Send(mailMessage);
                Console.WriteLine("MailMSG:OK");
            }
            catch (SmtpException)
            {
                Console.WriteLine("MailMSG:Failure");
            }
        }

        /// <summary>
        /// Reverses the password encoding: Base64 text to bytes, then DES decryption with the fixed
        /// key and IV under the provider's default CBC mode and PKCS7 padding, then UTF-8 bytes to
        /// text. Bad Base64 or bad padding throws outside Main's catch.
        /// </summary>
        public string DeCode(string DeString)
        {
            byte[] key = { 123, 123, 123, 123, 123, 123, 123, 123 };
            byte[] iv = { 123, 123, 123, 123, 123, 123, 123, 123 };
            byte[] inputByteArray = Convert.FromBase64String(DeString);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            ICryptoTransform desdecrypt = des.CreateDecryptor(key, iv);
            byte[] outputByteArray = desdecrypt.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
            return System.Text.Encoding.UTF8.GetString(outputByteArray);
        }
    }
}
