using System;
using System.IO;
using MiviRix;
using ZalraNo.External;
using ZalraNo.Model.Event;
using ZalraNo.Utils;

namespace ReportExample
{
    /// <summary>
    /// Writes a calibration certificate (ReportGenerator) and, for each report in an .mpq file given
    /// as argument, a measurement report (ReportManager) to LocalApplicationData/PQViewerTemp, and
    /// opens them as the viewer does (this needs the desktop's opener and an RTF viewer).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string outDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PQViewerTemp");
            Directory.CreateDirectory(outDir);

            string certTemplate = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "report_templates", "calibration_certificate.rtf");
            string cert = ReportGenerator.GenerateCalibrationCertificate("0508013300", "C-2024-017", "PQ100", "12 months",
                "Reference calibrator RC-1", "A. Tester", certTemplate);
            Write(Path.Combine(outDir, "certificate_0508013300.rtf"), cert);

            if (args.Length > 0)
            {
                int n = 0;
                foreach (ReportHeaderAndData r in new ConnectionManager(null).GetReports(args[0]))
                {
                    string rtf = ReportManager.GenerateRtfReport(r, ReportManager.TemplateDir);
                    Write(Path.Combine(outDir, "report_" + (++n) + "_" + r.Time.ToString("yyMMdd_HHmm") + ".rtf"), rtf);
                }
            }
        }

        static void Write(string path, string rtf)
        {
            File.WriteAllText(path, rtf);
            Console.WriteLine(path);
            try
            {
                Miscellaneous.StartDefaultProcess(path);
            }
            catch (Exception e)
            {
                Console.WriteLine("  not opened: " + e.Message);
            }
        }
    }
}
