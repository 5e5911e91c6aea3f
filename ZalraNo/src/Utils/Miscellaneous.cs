/*
 * Static helpers with no shared state. SendSms sends an SMS through a GSM modem on a serial port
 * using text-mode AT commands. SendEMail sends mail through an SmtpClient the caller supplies. The
 * dialog readers pick files and read each one whole through ReadDataFromFile. StartDefaultProcess
 * opens a file with its associated program, and DeepClone copies an object by a binary
 * serialization round trip.
 */
using System;
using System.Net.Mail;
using System.IO.Ports;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalraNo.Utils
{
    public static class Miscellaneous
    {
        #region SendSms(int comPort, string phoneNumber, string message)
        /// <summary>
        /// Writes fixed AT commands in order, pausing one second after each and discarding whatever
        /// the modem has sent before writing the next. Replies are never checked, so a modem that
        /// refuses a command goes unnoticed unless the port itself fails. The final Ctrl-Z (0x1A)
        /// submits the text-mode message.
        /// </summary>
        public static void SendSms(int comPort, string phoneNumber, string message)
        {
            try
            {
                using (SerialPort serialPort = new SerialPort())
                {
                    // comPort 3 opens "COM3" at 9600 baud, 8 data bits, no parity, one stop bit,
                    // with RTS/CTS handshaking.
                    serialPort.PortName = "COM" + comPort.ToString();
                    serialPort.BaudRate = 9600;
                    serialPort.DataBits = 8;
                    serialPort.Parity = Parity.None;
                    serialPort.Handshake = Handshake.RequestToSend;
                    serialPort.RtsEnable = serialPort.DtrEnable = true;
                    serialPort.StopBits = StopBits.One;
                    serialPort.ReadTimeout = 500;

                    serialPort.Open();

                    serialPort.ReadExisting();
                    serialPort.Write("at\r"); //Check for modem

                    System.Threading.Thread.Sleep(1000);

                    serialPort.ReadExisting();
                    // AT+CMGF=1 selects text mode, which the plain-text body and the Ctrl-Z ending
                    // depend on.
                    serialPort.Write("at+cmgf=1\r"); //Si proshedna za sasanjava na GSM modem za SMS.

                    System.Threading.Thread.Sleep(1000);

                    serialPort.ReadExisting();
                    serialPort.Write("at+csmp=17,167,0,0\r");

                    System.Threading.Thread.Sleep(1000);

                    serialPort.ReadExisting();
                    serialPort.Write("at+cnmi=0,1,2,0,0\r");

                    System.Threading.Thread.Sleep(1000);

                    // Quotes, CR and LF are removed so the number cannot close the quoted argument
                    // or end the command line early; null becomes empty.
                    string safePhoneNumber = (phoneNumber ?? "").Replace("\"", "").Replace("\r", "").Replace("\n", "");
                    serialPort.ReadExisting();
                    serialPort.Write("at+cmgs=\"" + safePhoneNumber + "\"\r");

                    System.Threading.Thread.Sleep(1000);

                    serialPort.ReadExisting();
                    serialPort.Write(message);

                    System.Threading.Thread.Sleep(1000);

                    serialPort.ReadExisting();
                    byte[] endMessage = new byte[] { 0x1A };
                    serialPort.Write(endMessage, 0, 1); //Send Ctrl-Z
                }
            }
            catch { throw; }

        }
        #endregion

        /// <summary>
        /// Builds a MailMessage from the given addresses and sends it synchronously on the caller's
        /// SmtpClient; any failure propagates unchanged.
        /// </summary>
        public static void SendEMail(string subject, string body, string from, string to,  SmtpClient smtp)
        {
            try
            {
                MailMessage mail = new MailMessage(from, to);
                mail.Subject = subject;
                mail.Body = body;
                smtp.Send(mail);
            }
            catch { throw; }

        }

        /// <summary>
        /// Returns one byte array per selected file, in the dialog's order. Cancelling returns an
        /// empty list, and a read failure on any file propagates.
        /// </summary>
        public static List<byte[]> ReadDataFromFileDialogMulti()
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Multiselect = true;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    List<byte[]> fileData = new List<byte[]>();
                    int totalLength = 0;

                    foreach (String filename in openDialog.FileNames)
                    {
                        byte[] fileBytes = Miscellaneous.ReadDataFromFile(filename);
                        totalLength += fileBytes.Length;
                        fileData.Add(fileBytes);
                    }

                    return fileData;
                }
                catch { throw; }
            }
            //else
            return new List<byte[]>();
        }


        /// <summary>
        /// Concatenates every selected file, in the dialog's order, into one array. For example,
        /// files of 10 and 5 bytes give 15 bytes, with the second file starting at index 10.
        /// Cancelling returns an empty array.
        /// </summary>
        public static byte[] ReadDataFromFileDialog()
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Multiselect = true;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    List<byte[]> fileData = new List<byte[]>();
                    int totalLength = 0;

                    foreach (String filename in openDialog.FileNames)
                    {
                        byte[] fileBytes = Miscellaneous.ReadDataFromFile(filename);
                        totalLength += fileBytes.Length;
                        fileData.Add(fileBytes);
                    }
                    byte[] unionFileData = new byte[totalLength];
                    int currentLength = 0;
                    foreach (byte[] bb in fileData)
                    {
                        System.Array.Copy(bb, 0, unionFileData, currentLength, bb.Length);
                        currentLength += bb.Length;
                    }
                    return unionFileData;
                }
                catch { throw; }
            }
            //else
            return new byte[0];
        }

        /// <summary>
        /// Sizes a buffer to the file's length and fills it with one Read call. A missing file
        /// throws from the FileStream constructor.
        /// </summary>
        public static byte[] ReadDataFromFile(string fileName)
        {

            try
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {

                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, (int)fileStream.Length);
                    return buffer;
                }
            }
            catch { throw; }
        }

        #region StartDefaultProcess(string fileName)
        /// <summary>
        /// Uses the shell with the "open" verb, so the file opens in whatever program is associated
        /// with its type. It returns without waiting for that program.
        /// </summary>
        public static void StartDefaultProcess(string fileName)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();

            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
            info.FileName = fileName;
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            info.UseShellExecute = true;
            info.Verb = "open";

            p.StartInfo = info;
            p.Start();
        }
        #endregion StartDefaultProcess(string fileName)

        #region Deep object cloning

        /// <summary>
        /// The copy shares no references with obj. The object and everything it refers to must be
        /// serializable, or Serialize throws.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Rewinds the stream so Deserialize reads from the start of what was just written.
                ms.Position = 0;

               return (T)formatter.Deserialize(ms);
            }
        }

        #endregion
    }
}
