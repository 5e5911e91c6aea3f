/*
 * Tests the report side against the shipped RTF templates and the sample file's reports.
 * ReportManager picks a template by the report's norm (field C8), fills its "<!tag!>" markers from
 * the report data and replaces ";KEY;" text keys; ReportGenerator does the same for the
 * calibration certificate and for any dictionary. MakeReport wraps hand-built data in a fixed
 * header, so most tests need no file. The first test copies the shipped templates into
 * ReportManager.TemplateDir before it generates anything, because generation looks for templates
 * there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MiviRix;
using Tests.Viewer;
using Xunit;
using ZalraNo;
using ZalraNo.External;
using ZalraNo.Model.Event;

namespace Tests.MiviRix
{
    // ReportManager and ReportGenerator keep the current report and dictionary in static fields,
    // so all their tests stay in this one class and never run in parallel.
    public class ReportTests
    {
        /// <summary>
        /// The test output directory, where the shipped templates are expected in a
        /// report_templates folder.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The exact RTF the filler is expected to write for a passed or failed verdict: an RTF
        /// colour switch, then the localized text. Building it from AppTextsCalrevel keeps the
        /// assertions valid in any UI language.
        /// </summary>
        static readonly string Passed = @"\cf11 " + AppTextsCalrevel.REPORT_PASSED;
        static readonly string Failed = @"\cf6 " + AppTextsCalrevel.REPORT_FAILED;

        /// <summary>
        /// Only the Report data varies between tests; the event in the header is always the same,
        /// so template choice and tag filling depend on the data alone.
        /// </summary>
        static ReportHeaderAndData MakeReport(Report data)
        {
            return new ReportHeaderAndData(new Event(1, new DateTime(2024, 3, 1), "050", 0, 0, 0, 0, 0, 0, 0, 0, 0, 7, 0, 0, 0, ""), data);
        }

        [Fact]
        public void GenerateRtfReport_FillsShippedTemplateFromMpqReports()
        {
            // Setup step of the README: the shipped templates go where TemplateDir looks.
            Directory.CreateDirectory(ReportManager.TemplateDir);
            // Overwrite is on, so a second run over the same output directory does not throw on
            // files that are already there.
            foreach (string t in Directory.GetFiles(Path.Combine(Bin, "report_templates"), "*.rtf"))
            {
                File.Copy(t, Path.Combine(ReportManager.TemplateDir, Path.GetFileName(t)), true);
            }
            // Single on each side needs exactly one passed and one failed report in the sample
            // file; with more or fewer it throws before any RTF is made.
            List<ReportHeaderAndData> reports = new ConnectionManager(null).GetReports(ViewerHarness.SamplePath);
            ReportHeaderAndData ok = reports.Single(r => !r.ReportData.IsReportFailed);
            ReportHeaderAndData bad = reports.Single(r => r.ReportData.IsReportFailed);

            string rtf = ReportManager.GenerateRtfReport(ok, ReportManager.TemplateDir);
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains("EN 50160 LV", rtf);
            // "g" is the current culture's short date and time, so this check holds on any machine
            // culture.
            Assert.Contains(ok.ReportStart.ToString("g"), rtf);
            Assert.Contains("Result: {" + Passed + "}", rtf);
            Assert.Contains("Frequency: {" + Passed + "}", rtf);
            // The sag count is written as a double in the current culture, followed by an RTF
            // paragraph break.
            Assert.Contains("Sags: " + 1.0.ToString() + @"\par", rtf);
            // No tag marker and no text key may be left unreplaced anywhere in the output.
            Assert.DoesNotContain("<!", rtf);
            Assert.DoesNotContain(";NORM;", rtf);

            rtf = ReportManager.GenerateRtfReport(bad, ReportManager.TemplateDir);
            // Verdicts are per parameter: the failed report fails overall and on voltage
            // variations, yet still passes on frequency.
            Assert.Contains("Result: {" + Failed + "}", rtf);
            Assert.Contains("Voltage Variations: {" + Failed + "}", rtf);
            Assert.Contains("Frequency: {" + Passed + "}", rtf);

            // The report is changed in place, so the next call chooses its template from the new
            // norm.
            bad.ReportData["C8"] = "EIFS 2011 UNDER 1KV";     // a norm with a generic template of its own
            rtf = ReportManager.GenerateRtfReport(bad, ReportManager.TemplateDir);
            // The expected Norm line does not repeat the C8 value word for word: the text comes
            // from the template or the filler, not from C8 as set.
            Assert.Contains("Norm: EIFS 2013 UNDER 1KV", rtf);
            Assert.Contains("Voltage Variations: {" + Failed + "}", rtf);
        }

        [Fact]
        public void FillParamTags_FormatsEachKindOfValue()
        {
            Report data = new Report(false);
            data.Add("C8", "FOL_2014_230V_35KV");
            data.Add("HV", 1.5);
            data.Add("HW", 2.5);
            data.Add("H1", "1");
            data.Add("H2", "");
            data.Add("L1", "0");
            data.Add("G2", new DateTime(1999, 12, 31));
            // Ten tags joined by '|' split back into ten parts, one per tag in order. ZZ is not in
            // the data; H2 holds an empty string.
            string rtf = ReportManager.FillParamTags(MakeReport(data), "<!C8!>|<!HV!>|<!HW!>|<!H1!>|<!L1!>|<!G2!>|<!ZZ!>|<!r2!>|<!ra!>|<!H2!>");

            string[] parts = rtf.Split('|');
            // The norm code in C8 is shown under a display name, not as stored.
            Assert.Equal("FoL 2014 <35kV", parts[0]);
            Assert.Equal(2.5.ToString(), parts[1]);   // HV and HW swapped so HV is the larger
            Assert.Equal(1.5.ToString(), parts[2]);
            Assert.Equal(Passed, parts[3]);           // pass/fail indicator "1"
            Assert.Equal(Failed, parts[4]);           // pass/fail indicator "0"
            Assert.Equal(" - ", parts[5]);            // a date before 2000 means no date
            // A tag with no value in the data is filled with "N/A".
            Assert.Equal("N/A", parts[6]);
            Assert.Equal("?", parts[7]);              // verdict without its value
            Assert.Equal("2", parts[8]);              // norm limit for 2nd harmonic
            Assert.Equal("", parts[9]);               // a blank indicator gives no verdict
        }

        [Fact]
        public void GetTemplateFileName_PrefersNormLanguageTemplateThenGeneric()
        {
            // The folder is deleted and made again, so only the four files below are there for the
            // lookup.
            string dir = Path.Combine(Path.GetTempPath(), "mivirix_templates");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // The files are empty because the lookup goes by file name alone.
            foreach (string f in new[] { "EN 50160 LV_sp_en.rtf", "template_EN_50160.rtf", "template_GENERAL.rtf", "NORSK FORSKRIFT X_sv.rtf" })
            {
                File.WriteAllText(Path.Combine(dir, f), "");
            }
            Report data = new Report(false);
            data.Add("C8", "EN 50160 LV");
            ReportHeaderAndData r = MakeReport(data);
            // Trace: "EN 50160 LV" matches both a language file and template_EN_50160.rtf, and the
            // latter is expected.
            Assert.Equal("template_EN_50160.rtf", ReportManager.GetTemplateFileName(r, dir));
            // r holds the same Report object, so changing data changes what the lookup sees.
            data["C8"] = "NORSK FORSKRIFT X";
            Assert.Equal("NORSK FORSKRIFT X_sv.rtf", ReportManager.GetTemplateFileName(r, dir));
            data["C8"] = "OWN NORM";
            Assert.Equal("template_GENERAL.rtf", ReportManager.GetTemplateFileName(r, dir));
            data["C8"] = "EN 50160 HV";
            // A norm with neither its own nor a language template gets null, even though
            // template_GENERAL.rtf is in the folder.
            Assert.Null(ReportManager.GetTemplateFileName(r, dir));
            // ThrowsAny accepts any exception type; only the message is checked.
            Exception e = Assert.ThrowsAny<Exception>(() => ReportManager.GenerateRtfReport(r, dir));
            Assert.Contains("No template found", e.Message);
        }

        [Fact]
        public void GenerateCalibrationCertificate_FillsShippedTemplate()
        {
            string rtf = ReportGenerator.GenerateCalibrationCertificate("0508013300", "C-17", "PQ100", "12 months", "RC-1", "A. Tester",
                Path.Combine(Bin, "report_templates", "calibration_certificate.rtf"));
            // The date uses the invariant culture, so the month abbreviation is the same whatever
            // the machine's culture.
            foreach (string v in new[] { "Certificate C-17", "Serial Number: 0508013300", "Model: PQ100", "12 months", "RC-1", "A. Tester",
                DateTime.Now.ToString("d MMM yyyy", CultureInfo.InvariantCulture) })
            {
                Assert.Contains(v, rtf);
            }
            Assert.DoesNotContain("<!", rtf);
        }

        [Fact]
        public void GenerateGeneric_ReplacesTagsSplitByRtfMarkupAndTranslates()
        {
            Dictionary<string, string> dic = new Dictionary<string, string> { { "SN", "42" } };
            // Trace: the tag "<!SN!>" is split over two RTF groups; the markup inside it ("}{\i ")
            // is dropped and 42 is put where the tag began, inside the first group.
            Assert.Equal(@"a {\b 42} b", ReportGenerator.GenerateGeneric(dic, @"a {\b <!S}{\i N!>} b"));
            // Text keys become their translations. An unknown key gives "?" rather than an error.
            Assert.Equal(@"M\'e5leintervall|Norm|norm|" + AppTextsCalrevel.PHASE + "|?",
                ReportGenerator.GenerateGeneric(dic, ";MEAS_AMT;|;NORM;|;G_NORM;|;PH;|;NO_SUCH_TEXT;"));
            // An unknown tag is an error here, whereas FillParamTags writes "N/A" for a missing
            // value.
            Assert.Throws<KeyNotFoundException>(() => ReportGenerator.GenerateGeneric(dic, "<!XX!>"));
        }
    }
}
