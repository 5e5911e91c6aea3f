// Stand-in for PQDIF.exe, the outside program that exports a .mpq measurement to a PQDIF file
// (see README). Called as: PQDIF.exe "<in.mpq>" "<out.pqd>" "<log file>". It writes the stand-in's
// container (PqdContainer), which PqdConvert turns back into the .mpq, and a line to the log file.
// Success is the .pqd file left behind; on an error none is left and the log says why.
using System;
using System.IO;

namespace PqdStub
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      string log = args.Length > 2 ? PqdContainer.Arg(args[2]) : null;
      try
      {
        if (args.Length < 2)
          throw new ArgumentException("Usage: PQDIF.exe <in.mpq> <out.pqd> [<log file>]");
        string input = PqdContainer.Arg(args[0]);
        string output = PqdContainer.Arg(args[1]);
        byte[] measurement = File.ReadAllBytes(input);
        try
        {
          PqdContainer.Write(measurement, output);
        }
        catch
        {
          if (File.Exists(output))
            File.Delete(output);
          throw;
        }
        Log(log, "Exported " + input + " (" + measurement.Length + " bytes) to " + output);
        return 0;
      }
      catch (Exception ex)
      {
        Log(log, "Export failed: " + ex.Message);
        Console.Error.WriteLine(ex.Message);
        return 1;
      }
    }

    private static void Log(string log, string line)
    {
      if (log != null)
        File.AppendAllText(log, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line + Environment.NewLine);
    }
  }
}
