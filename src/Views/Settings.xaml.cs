/*
 * Code-behind for the settings window: it saves the default username and interface language, opens
 * the security dialogs, and moves credentials in and out of the database. Encrypted backups are
 * indented JSON of all credentials, encrypted with AES under a key that PBKDF2 derives from a
 * typed password. They are written as a 16-byte salt followed by the ciphertext, and ImportData
 * reads that same layout back and adds each entry. PDF export renders the report twice:
 * generatePdf writes a throwaway file to learn the page count into reportPagenumber, and ExportPDF
 * then writes the real file with that count in every footer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Input;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Microsoft.Win32;
using Newtonsoft.Json;
using TXTvault.Localization;
using TXTvault.Models;
using Document = iTextSharp.text.Document;
using Exception = System.Exception;
using Image = iTextSharp.text.Image;
using Application = System.Windows.Application;

namespace TXTvault.Views
{
    public partial class Settings : Window
    {
        /// <summary>
        /// Page count from the first PDF pass. ExportPDF zeroes it, generatePdf sets it, and the
        /// second pass hands it to the footer handler.
        /// </summary>
        public int reportPagenumber;
        
        public Settings()
        {
            InitializeComponent();
            Title = "TXTvault - " + i18n.Settings;
            // Fields start from stored config; the language arrows only cycle when this text is
            // exactly one of the three names they test.
            defaultUsername.Text = App.connection.readConfig("DefaultUsername");
            language.Text = App.connection.readConfig("Language");
        }

        private void resetPassword(object sender, RoutedEventArgs e)
        {
            new ResetSecurity { Owner = this }.ShowDialog();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, hence the check before
            // dragging the window from the grid.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void hideWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void changeQuestion(object sender, RoutedEventArgs e)
        {
            new ResetSecurityQuestion { Owner = this }.ShowDialog();
        }

        private void ImportData(object sender, RoutedEventArgs e)
        {
            ImportDataDialog dialog = new ImportDataDialog();
            bool? result = dialog.ShowDialog();
            string? userInputValue;
            // Cancelling the password dialog ends the import before any file is chosen.
            if (result == true)
            {
                userInputValue = dialog.UserInput;
            } else return;

            string filePath = OpenFile();
            if (filePath == null) return;

            try
            {
                byte[] encryptedFileData = File.ReadAllBytes(filePath);

                // The first 16 bytes are the salt that ExportData wrote ahead of the ciphertext; a
                // file shorter than that makes the copy throw, which lands in the catch below.
                byte[] salt = new byte[16];
                Buffer.BlockCopy(encryptedFileData, 0, salt, 0, 16);

                // The same password and salt reproduce the 32-byte key that PBKDF2 produced at
                // export time.
                byte[] keyBytes = DeriveKeyBytes(userInputValue, salt);

                byte[] encryptedData = new byte[encryptedFileData.Length - 16];
                Buffer.BlockCopy(encryptedFileData, 16, encryptedData, 0, encryptedData.Length);

                // A wrong password usually fails in the decryptor's padding check or in JSON
                // parsing, and either one throws into the catch.
                List<Credential>? DecryptedData = JsonConvert.DeserializeObject<List<Credential>>(DecryptData(encryptedData, keyBytes));

                UpdateDatabase(DecryptedData);
            }
            catch (Exception)
            {
                // Every failure here, including an unreadable file or malformed JSON, is reported
                // as a wrong password.
                MessageDialog messageDialog = new MessageDialog(i18n.Failed, i18n.IncorrectPassword, true);
                messageDialog.ShowDialog();
            }
        }

        private void UpdateDatabase(List<Credential>? data)
        {

            // Entries are appended through createCredential without their Id and with no lookup
            // against existing entries. A backup whose JSON is null throws here, and ImportData's
            // catch reports it.
            foreach (var item in data)
            {
                App.connection.createCredential(item.Title, item.Username, item.Password, item.Favorite);
            }


            MessageDialog messageDialog = new MessageDialog(i18n.Success, i18n.ImportedSuccessfully, true);
            messageDialog.ShowDialog();

        }




        public static string GenerateRandomNumber()
        {
            int randomNumber = RandomNumberGenerator.GetInt32(236818, 999993);
            return randomNumber.ToString();
        }

        private void ExportData(object sender, RoutedEventArgs e)
        {
            // All credentials are read before the password dialog, so the backup holds what was
            // stored when the button was pressed.
            List<Credential> credentials = App.connection.GetCredentials();

            

            ExportDataDialog dialog = new ExportDataDialog();
            string userInputValue;
            var result = dialog.ShowDialog();
            if (result == true)
            {
                userInputValue = dialog.UserInput;
            } else return;


            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "TXTvault Backup|*.txbt",
                Title = i18n.SaveBACKUPas
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                string outputPath = saveFileDialog.FileName;

                try
                {
                    // Indented JSON of the full credential list, passwords included, becomes the
                    // plaintext.
                    string serializedData = JsonConvert.SerializeObject(credentials, Formatting.Indented);

                    // A fresh salt on each export yields a different key for the same password;
                    // the salt is stored in the file so import can rebuild the key.
                    byte[] salt = GenerateRandomSalt();
                    byte[] keyBytes = DeriveKeyBytes(userInputValue, salt);

                    byte[] encryptedData = EncryptData(serializedData, keyBytes);

                    // The output is the salt, then the ciphertext. For example, 40 bytes of JSON
                    // pad to three 16-byte AES blocks, giving 16 + 48 = 64 bytes in the file.
                    byte[] outputData = new byte[salt.Length + encryptedData.Length];
                    Buffer.BlockCopy(salt, 0, outputData, 0, salt.Length);
                    Buffer.BlockCopy(encryptedData, 0, outputData, salt.Length, encryptedData.Length);

                    File.WriteAllBytes(outputPath, outputData);

                    MessageDialog messageDialog = new MessageDialog(i18n.Success, i18n.ExportedSuccessfully, true);
                    messageDialog.ShowDialog();
                }
                catch (Exception ex)
                {
                    // The exception text goes only to the console; the user sees the generic
                    // export error.
                    Console.WriteLine("Error exporting data: " + ex.Message);
                    MessageDialog messageDialog = new MessageDialog(i18n.Failed, i18n.ExportError, true);
                    messageDialog.ShowDialog();
                }
            }
            
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled, which ImportData treats
        /// as a stop.
        /// </summary>
        public string OpenFile()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            openFileDialog.Filter = "All files (*.*)|*.*";

            if (openFileDialog.ShowDialog() == true)
            {
                return openFileDialog.FileName;
            }

            return null;
        }
        /// <summary>
        /// 16 random bytes from the system cryptographic generator; ImportData relies on this exact
        /// length when it splits the file.
        /// </summary>
        private static byte[] GenerateRandomSalt()
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            return salt;
        }

        /// <summary>
        /// PBKDF2 with 10,000 iterations and this constructor's default hash turns the password and
        /// salt into 32 bytes, the AES-256 key size.
        /// </summary>
        private static byte[] DeriveKeyBytes(string encryptionKey, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(encryptionKey, salt, 10000))
            {
                return pbkdf2.GetBytes(32);
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with AES using the library's default mode and padding;
        /// DecryptData sets the same IV and must stay in step with these settings.
        /// </summary>
        private static byte[] EncryptData(string data, byte[] keyBytes)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = keyBytes;
                aesAlg.IV = new byte[16];

                byte[] dataBytes = Encoding.UTF8.GetBytes(data);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(dataBytes, 0, dataBytes.Length);
                    }

                    // The CryptoStream has to be disposed before this read, because disposing
                    // writes the final padded block; reading earlier would lose it.
                    return msEncrypt.ToArray();
                }
            }
        }

        /// <summary>
        /// Mirror of EncryptData: the ciphertext is pushed through a decrypting CryptoStream into
        /// memory.
        /// </summary>
        private static string DecryptData(byte[] encryptedData, byte[] keyBytes)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = keyBytes;
                aesAlg.IV = new byte[16];

                using (var msDecrypt = new MemoryStream())
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, aesAlg.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        csDecrypt.Write(encryptedData, 0, encryptedData.Length);
                    }

                    // Disposing the stream above strips the padding and throws if the padding is
                    // malformed, which a wrong key usually causes.
                    byte[] decryptedBytes = msDecrypt.ToArray();
                    return Encoding.UTF8.GetString(decryptedBytes);
                }
            }
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();

        }

        /// <summary>
        /// Writes the default username every time; the language is written and applied only when it
        /// differs from the stored value.
        /// </summary>
        private void saveSettings(object sender, RoutedEventArgs e)
        {
            App.connection.updateConfig("DefaultUsername", defaultUsername.Text);
            if(!language.Text.Equals(App.connection.readConfig("Language")))
            {
                App.connection.updateConfig("Language", language.Text);
                CultureInfo culture;
                // Maps the display name to a culture. Any other text falls back to en-US, while
                // the config keeps the raw text.
                switch (language.Text)
                {
                    case "English":
                        culture = new CultureInfo("en-US");
                        break;
                    case "Italiano":
                        culture = new CultureInfo("it-IT");
                        break;
                    case "Romana":
                        culture = new CultureInfo("ro-RO");
                        break;
                    default:
                        culture = new CultureInfo("en-US"); // Default culture
                        break;
                }

                // After the culture is set, a new copy of the executable is started and this one
                // shuts down, so the whole interface reloads in the new language; if the restart
                // throws, the window just closes.
                i18n.Culture = culture;
                try
                {
                    Process.Start(Process.GetCurrentProcess().MainModule.FileName);
                    Application.Current.Shutdown();
                }
                catch (Exception)
                {
                    Close();
                }
            }
            // Also reached after a restart request, so the window closes in every path.
            Close();

        }

        /// <summary>
        /// Cycles forward from Italiano to Romana to English and back to Italiano; any other text
        /// is left as it is.
        /// </summary>
        private void nextLang(object sender, RoutedEventArgs e)
        {
            if(language.Text == "Italiano")
            {
                language.Text = "Romana";
            } else if( language.Text == "Romana")
            {
                language.Text = "English";
            } else if( language.Text == "English")
            {
                language.Text = "Italiano";
            }
        }

        /// <summary>
        /// Steps the same three-name cycle backwards.
        /// </summary>
        private void prevLang(object sender, RoutedEventArgs e)
        {
            if (language.Text == "Italiano")
            {
                language.Text = "English";
            }
            else if (language.Text == "English")
            {
                language.Text = "Romana";
            }
            else if (language.Text == "Romana")
            {
                language.Text = "Italiano";
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
            {
                Close();
            }
        }


        /// <summary>
        /// Page event handler that stamps the logo and a page-number footer on each page as it
        /// ends; both PDF passes attach a new instance.
        /// </summary>
        public class LogoPageEventHandler : PdfPageEventHelper
        {
            public Image LogoImage { get; set; }
            /// <summary>
            /// Total shown in the footer. It stays 0 on the first pass, so that throwaway file
            /// reads like Page 1 / 0.
            /// </summary>
            public int totalpages { get; set; }

            public override void OnEndPage(PdfWriter writer, Document document)
            {


                if (LogoImage != null)
                {
                    PdfContentByte cb = writer.DirectContent;

                    // The position is set again on each page, 65 points below the top edge, inside
                    // the 80-point top margin both documents use.
                    LogoImage.SetAbsolutePosition(50, document.PageSize.Height - 65);


                    cb.AddImage(LogoImage);
                }

                PdfPTable footerTable = new PdfPTable(1)
                {
                    TotalWidth = document.PageSize.Width - document.LeftMargin - document.RightMargin,
                    HorizontalAlignment = Element.ALIGN_CENTER
                };

                PdfPCell pageNumberCell = new PdfPCell(new Phrase(string.Format(i18n.Page + " {0} / {1}", writer.CurrentPageNumber, totalpages), new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10)))
                {
                    Border = Rectangle.NO_BORDER
                };

                footerTable.AddCell(pageNumberCell);

                // Rows 0 to -1 draw every row of the footer table directly on the page, 10 points
                // above the bottom margin and outside the normal text flow, so body content is not
                // pushed.
                footerTable.WriteSelectedRows(0, -1, document.RightMargin, document.Bottom + 10, writer.DirectContent);
            }

        }


        /// <summary>
        /// First pass of the PDF export. It builds the full report into outputPath only to count
        /// its pages, stores the count in reportPagenumber, then deletes the file. It returns true
        /// when the file existed and was removed, and false when it was not found after closing.
        /// </summary>
        private bool generatePdf(string outputPath, List<Credential> credentials)
        {

            using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (Document doc = new Document(PageSize.A4, 50, 50, 80, 40))
            {
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                LogoPageEventHandler eventHandler = new LogoPageEventHandler();
                writer.PageEvent = eventHandler;

                doc.Open();

                BaseColor cellBackgroundColor = new BaseColor(69, 13, 181);
                BaseColor textColor = BaseColor.White;

                // A missing resource gives null, and the report is made without a logo.
                Stream streamLogo = Application.GetResourceStream(new Uri("/Resources/Logo.png", UriKind.Relative))?.Stream;

                if (streamLogo != null)
                {
                    Image logo = Image.GetInstance(streamLogo);
                    logo.ScaleToFit(100, 100);
                    logo.SetAbsolutePosition(50, doc.PageSize.Height - 65);

                    eventHandler.LogoImage = logo;
                }

                Paragraph title = new Paragraph(i18n.CredentialReport, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 18, iTextSharp.text.Font.BOLD))
                {
                    Alignment = Element.ALIGN_CENTER
                };

                doc.Add(title);
                doc.Add(new Paragraph(" ", new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12)));

                PdfPTable table = new PdfPTable(3);
                table.WidthPercentage = 100;

                PdfPCell cellTitle = new PdfPCell(new Phrase(i18n.OnlyTitle, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    VerticalAlignment = Element.ALIGN_MIDDLE,
                    Padding = 5,
                    BorderColor = BaseColor.White,
                    BorderWidth = 1,
                    BackgroundColor = cellBackgroundColor
                };

                table.AddCell(cellTitle);

                PdfPCell cellUsername = new PdfPCell(new Phrase(i18n.OnlyUsername, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    VerticalAlignment = Element.ALIGN_MIDDLE,
                    Padding = 5,
                    BorderColor = BaseColor.White,
                    BorderWidth = 1,
                    BackgroundColor = cellBackgroundColor
                };
                table.AddCell(cellUsername);

                PdfPCell cellPassword = new PdfPCell(new Phrase(i18n.OnlyPassword, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    VerticalAlignment = Element.ALIGN_MIDDLE,
                    Padding = 5,
                    BorderColor = BaseColor.White,
                    BorderWidth = 1,
                    BackgroundColor = cellBackgroundColor
                };

                table.AddCell(cellPassword);

                // The first row repeats as the header on each page the table spans.
                table.HeaderRows = 1;

                // Each credential adds three plain cells in column order, giving one row per
                // entry.
                foreach (Credential credential in credentials)
                {
                    table.AddCell(credential.Title);
                    table.AddCell(credential.Username);
                    table.AddCell(credential.Password);
                }

                doc.Add(table);

                doc.Close();

            
                // The count is read from the writer after Close, minus one, and becomes the footer
                // total for the second pass.
                reportPagenumber = writer.PageNumber - 1;

                // The first-pass file is removed, so only the second pass leaves a file at this
                // path.
                if (File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            
        }


        private void ExportPDF(object sender, RoutedEventArgs e)
        {
           
            // Reset so that a count from an earlier export cannot carry into this one's footers.
            reportPagenumber = 0;

            // Export goes ahead only if login is confirmed, the warning is accepted and a path is
            // chosen; any other answer ends quietly.
            var result = new ConfirmLogin() { Owner = this }.ShowDialog();

            if (result == true)
            {
                result = new MessageDialog(i18n.Warning, i18n.CarefulPDF, true).ShowDialog();

                if (result == true)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "PDF Files|*.pdf";
                    saveFileDialog.Title = i18n.SavePDFas;
                    // Both passes use this one list, so the counted pages match the written pages.
                    List<Credential> credentials = App.connection.GetCredentials();

                    result = saveFileDialog.ShowDialog();

                    if (result == true)
                    {

                        try
                        {

                            string outputPath = saveFileDialog.FileName;

                            if (generatePdf(outputPath, credentials))
                            {
                                // Second pass: the same layout as generatePdf, but the handler now
                                // has the total, so footers read Page n / total.
                                using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None))
                                using (Document doc = new Document(PageSize.A4, 50, 50, 80, 40))
                                {
                                    PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                                    LogoPageEventHandler eventHandler = new LogoPageEventHandler();
                                    eventHandler.totalpages = reportPagenumber;
                                    writer.PageEvent = eventHandler;

                                    doc.Open();

                                    BaseColor cellBackgroundColor = new BaseColor(69, 13, 181);
                                    BaseColor textColor = BaseColor.White;

                                    Stream streamLogo = Application.GetResourceStream(new Uri("/Resources/Logo.png", UriKind.Relative))?.Stream;

                                    if (streamLogo != null)
                                    {
                                        Image logo = Image.GetInstance(streamLogo);
                                        logo.ScaleToFit(100, 100);
                                        logo.SetAbsolutePosition(50, doc.PageSize.Height - 65);

                                        eventHandler.LogoImage = logo;
                                    }

                                    Paragraph title = new Paragraph(i18n.CredentialReport, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 18, iTextSharp.text.Font.BOLD))
                                    {
                                        Alignment = Element.ALIGN_CENTER
                                    };

                                    doc.Add(title);
                                    doc.Add(new Paragraph(" ", new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12)));

                                    PdfPTable table = new PdfPTable(3);
                                    table.WidthPercentage = 100;

                                    PdfPCell cellTitle = new PdfPCell(new Phrase(i18n.OnlyTitle, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                                    {
                                        HorizontalAlignment = Element.ALIGN_CENTER,
                                        VerticalAlignment = Element.ALIGN_MIDDLE,
                                        Padding = 5,
                                        BorderColor = BaseColor.White,
                                        BorderWidth = 1,
                                        BackgroundColor = cellBackgroundColor
                                    };

                                    table.AddCell(cellTitle);

                                    PdfPCell cellUsername = new PdfPCell(new Phrase(i18n.OnlyUsername, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                                    {
                                        HorizontalAlignment = Element.ALIGN_CENTER,
                                        VerticalAlignment = Element.ALIGN_MIDDLE,
                                        Padding = 5,
                                        BorderColor = BaseColor.White,
                                        BorderWidth = 1,
                                        BackgroundColor = cellBackgroundColor
                                    };
                                    table.AddCell(cellUsername);

                                    PdfPCell cellPassword = new PdfPCell(new Phrase(i18n.OnlyPassword, new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL, textColor)))
                                    {
                                        HorizontalAlignment = Element.ALIGN_CENTER,
                                        VerticalAlignment = Element.ALIGN_MIDDLE,
                                        Padding = 5,
                                        BorderColor = BaseColor.White,
                                        BorderWidth = 1,
                                        BackgroundColor = cellBackgroundColor
                                    };

                                    table.AddCell(cellPassword);

                                    table.HeaderRows = 1;

                                    foreach (Credential credential in credentials)
                                    {
                                        table.AddCell(credential.Title);
                                        table.AddCell(credential.Username);
                                        table.AddCell(credential.Password);
                                    }

                                    doc.Add(table);

                                    doc.Close();

                                    MessageDialog messageDialog = new MessageDialog(i18n.Success, i18n.ExportedSuccessfully, true);
                                    messageDialog.ShowDialog();
                                }
                            }
                            else
                            {
                                // Sends a failed first pass to the same error dialog as an
                                // exception.
                                throw new Exception();
                            }


                        }
                        catch (Exception)
                        {
                            // Any failure in either pass shows the generic export error.
                            MessageDialog messageDialog = new MessageDialog(i18n.Failed, i18n.ExportError, true);
                            messageDialog.ShowDialog();
                        }

                    }
                }
            }

        }


    }
}
