// Stand-in for the PQDIF file format that the PQDIF converter programs write and read (see README):
// a plain container of this suite's own, a magic header line, a line with the byte count, then the
// measurement (.mpq) bytes unchanged. It is not real PQDIF.
using System;
using System.IO;
using System.Text;

namespace PqdStub
{
  internal static class PqdContainer
  {
    internal const string Magic = "MeterSuite PQDIF stand-in container 1 (not real PQDIF)";

    /// <summary>Mono may hand a path on with its quotes.</summary>
    internal static string Arg(string s)
    {
      return s.Trim().Trim('"');
    }

    internal static void Write(byte[] measurement, string pqdFile)
    {
      byte[] head = Encoding.ASCII.GetBytes(Magic + "\n" + measurement.Length + "\n");
      using (FileStream fs = new FileStream(pqdFile, FileMode.Create, FileAccess.Write))
      {
        fs.Write(head, 0, head.Length);
        fs.Write(measurement, 0, measurement.Length);
      }
    }

    internal static byte[] Read(string pqdFile)
    {
      byte[] all = File.ReadAllBytes(pqdFile);
      int end1 = Array.IndexOf(all, (byte)'\n');
      int end2 = end1 < 0 ? -1 : Array.IndexOf(all, (byte)'\n', end1 + 1);
      if (end2 < 0 || Encoding.ASCII.GetString(all, 0, end1) != Magic)
        throw new InvalidDataException("Not a file of this PQDIF stand-in: " + pqdFile);
      int length = int.Parse(Encoding.ASCII.GetString(all, end1 + 1, end2 - end1 - 1));
      if (length != all.Length - end2 - 1)
        throw new InvalidDataException("Truncated file: " + pqdFile);
      byte[] measurement = new byte[length];
      Array.Copy(all, end2 + 1, measurement, 0, length);
      return measurement;
    }
  }
}
