/*
 * Maps a meter's COM port onto its IP address and port by running two external programs in order.
 * First the Windows service controller is asked to start the comredirsvc service, and the code
 * pauses. Then rdreg.exe from the application's helper_programs folder is run with the port and
 * network values from the MeterInfoModel. Success is judged only from rdreg's standard output, and
 * every failure surfaces as a wrapped Exception. The class keeps no state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using ZalraNo.Model;

namespace ZalraNo.Connection
{
    public class PortRedirect
    {
        /// <summary>
        /// Alert! If meterInfoModel corresponds to a meter that is connected via TCP/IP, but, the computer has no IP set, 
        /// then redirection will not be successful; un-redirected port will be returned
        /// </summary>
        public PortRedirect()
        {

        }        

        /// <summary>
        /// It never returns false: if both steps finish without an exception it returns true, and
        /// otherwise it throws an Exception whose message starts with "Unable to redirect port."
        /// </summary>
        public static bool redirectPort(MeterInfoModel meterInfoModel)
        {
            bool portRedirected = false;

            try
            {
                #region start comredirsvc
                // Any failure starting the service is swallowed, including the exception rethrown
                // from Kill, so a service that is already running or cannot start does not stop
                // the redirect step.
                try
                {
                    Process p = new Process();
                    p.StartInfo.FileName = "sc";
                    p.StartInfo.Arguments = " start comredirsvc";
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();

                    // Waits at most two seconds for sc to exit; Kill then ends it if it is still
                    // running.
                    p.WaitForExit(2000);

                    try { p.Kill(); }
                    catch (Exception exc) { throw new Exception(exc.Message, exc); }
                }
                catch (Exception)
                {
                }
                #endregion

                // A further two-second pause before rdreg is started.
                System.Threading.Thread.Sleep(2000);

                try
                {
                    Process p = new Process();

                #region run redir command and evaluate success

                    p.StartInfo.FileName = Application.StartupPath + "\\helper_programs\\rdreg.exe";
                    // Example: ComPort "3" (the setter has already stripped "COM") and IpPort
                    // "4001" give "3 0 IP", then the address, then "4001 1". Every value is
                    // stripped of spaces and quotes first.
                    p.StartInfo.Arguments = SanitizeArgument(meterInfoModel.ComPort) + " 0 IP " + SanitizeArgument(meterInfoModel.IpAddress) + " " + SanitizeArgument(meterInfoModel.IpPort) + " 1";
                    
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    
                    // All output is read before waiting, so the child cannot block on a full
                    // output pipe while this thread waits for it to exit.
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit(5000);

                    output = output.ToUpper();
                    try
                    {
                        // Only the first six characters of the upper-cased output are searched for
                        // ERROR. Output of two to five characters makes IndexOf throw
                        // ArgumentOutOfRangeException; that exception is caught and the run counts
                        // as success.
                        if (output.Length > 1 && output.IndexOf("ERROR", 0, 6) != -1)
                        {
                            portRedirected = false;
                            throw new Exception("Cannot redirect port " + meterInfoModel.ComPort);
                        }
                    }
                    catch (ArgumentOutOfRangeException) { }

                    try { p.Kill(); }
                    catch (Exception) { }
#endregion
                }
                catch (Exception exception)
                {
                    // Adds the full rdreg path to the message of any failure from this step,
                    // including the ERROR check.
                    throw new Exception("Cannot start redirect program:\r\n" + Application.StartupPath + "\\helper_programs\\rdreg.exe\r\n" + exception.Message, exception.InnerException);
                }

                portRedirected = true; //!If reached here, all commands are OK.
            }
            catch (Exception exception)
            {
                throw new Exception("Unable to redirect port. Message: " + exception.Message, exception);
            }
            
            return portRedirected;
        }

        /// <summary>
        /// Removes every whitespace character and double quote so each value stays a single
        /// argument and cannot open or close a quoted section. Null becomes an empty string; for
        /// example, "40 01" becomes "4001".
        /// </summary>
        private static string SanitizeArgument(string value)
        {
            if (value == null)
                return "";
            StringBuilder result = new StringBuilder();
            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c) && c != '"')
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
