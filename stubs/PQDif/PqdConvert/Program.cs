// Stand-in for PqdConvert.exe, the outside program that converts a PQDIF file to a .mpq measurement
// (see README). Called as: PqdConvert.exe "<file.pqd>". It reads the stand-in's container
// (PqdContainer) that PQDIF.exe writes and writes the measurement to "<file>_generated.mpq" beside
// it, the name the viewer opens. Prints "0" on success, else an error message.
using System;
using System.IO;

namespace PqdStub
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      try
      {
        if (args.Length < 1)
          throw new ArgumentException("Usage: PqdConvert.exe <file.pqd>");
        string input = PqdContainer.Arg(args[0]);
        byte[] measurement = PqdContainer.Read(input);
        string output = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(input)), Path.GetFileNameWithoutExtension(input) + "_generated.mpq");
        File.WriteAllBytes(output, measurement);
        Console.WriteLine("0");
        return 0;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        return 1;
      }
    }
  }
}
