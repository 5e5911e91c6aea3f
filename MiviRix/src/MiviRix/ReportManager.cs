/*
 * Fills RTF report templates with measurement values and translated texts, and picks the template
 * file for a report's norm and language. GenerateRtfReport asks GetTemplateFileName for a file,
 * reads it, and hands the text to FillParamTags. FillParamTags stores the report in a static
 * field, reorders two value pairs, then runs two regex passes. The first pass replaces data tags
 * such as "<!SN!>" through GetFormattedValue, and the second replaces translation tags such as
 * ";MEAS_MAX;" through GetTranslatedString. Both passes share PurgeMatch, which strips RTF
 * formatting from inside a tag to recover its key. Because the report being filled sits in a
 * static field, one fill must finish before another starts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Utils;
using ZalraNo.Parsing;

namespace MiviRix
{
    /// <summary>
    /// Manages the access to the report templates. 
    /// 
    /// Reports are template-based. The template file must be .rtf-files according to a satndard format. Each format has its own norm.
    /// 
    /// Normally there is one template file per report type without the need to duplicated languages.
    /// But for international EIFS there is one template file per report language. This is due to the fact that the publicly available templates from NORDAC contain text that must be changed manually and are in the used language.
    /// 
    /// The files can contain dynamic inputs and several different tags can be used.
    /// 
    /// </summary>
    public static class ReportManager
    {
        /// <summary>
        /// Chooses which common application directory TemplateDir and ParametersDir resolve under,
        /// so changing it redirects every later template lookup.
        /// </summary>
        private static bool caMode = false;

        /// <summary>
        /// If true, the Ca_Mode instance (work place tool) of the report template methods are evoked.
        /// </summary>
        public static bool CaMode
        {
            get { return ReportManager.caMode; }
            set { ReportManager.caMode = value; }
        }

        /// <summary>
        /// Gets the template dir. 
        /// </summary>
        public static string TemplateDir
        {
            get
            {
                // Recomputed on each read, so it follows the current CaMode value.
                return Path.Combine(CalrevelAppInfoHelper.GetCommonAppDir(caMode), "report_templates");
            }
        }

        /// <summary>
        /// Gets the parameters dir. 
        /// </summary>
        public static string ParametersDir
        {
            get
            {
                return Path.Combine(CalrevelAppInfoHelper.GetCommonAppDir(caMode), "report_parameters");
            }
        }

        /// <summary>
        /// Matches zero or more RTF tokens (an opening brace, a closing brace, or a control word
        /// such as \b or \par, each with trailing whitespace), so a tag still matches when an
        /// editor has put formatting inside it.
        /// </summary>
        static string rtfGarbage = @"(?:\{\s*|\}\s*|\\[\w-]+\s*)*";
        // tagText += m.Groups[i].Value; of the purge methods, this must just have catching parentheses
        static string rtfGarbageCatch = @"(\{\s*|\}\s*|\\[\w-]+\s*)*";
        /// <summary>
        /// One captured tag character: anything except a brace or a backslash, so an RTF token can
        /// never be taken as part of a data key.
        /// </summary>
        static string validDataTagLetter = @"([^\{\}\\])";
        /// <summary>
        /// Non-capturing so that the letters and the RTF tokens between them are caught together by
        /// the single outer group in translTagMatch.
        /// </summary>
        static string validTranslTagLetter = @"(?:[A-Z_])"; //no parentheses!
        /// <summary>
        /// Captures "&lt;", "!", two key characters, "!" and "&gt;" as six groups with the RTF
        /// tokens left out, e.g. "&lt;!\b SN!&gt;" yields the groups "&lt;", "!", "S", "N", "!",
        /// "&gt;".
        /// </summary>
        static string dataTagMatch = @"(<)" + rtfGarbage + @"(!)" + rtfGarbage + validDataTagLetter + rtfGarbage + validDataTagLetter + rtfGarbage + @"(!)" + rtfGarbage + @"(>)";
        /// <summary>
        /// Group 1 is the leading ";" and group 2 is the run of uppercase letters and underscores
        /// with any RTF tokens between them; the closing ";" is matched but not captured, so it is
        /// dropped from the replacement key.
        /// </summary>
        static string translTagMatch = @"(;)" + rtfGarbage + string.Format(@"((?:{0}{1})+)", validTranslTagLetter, rtfGarbage) + @"(?:;)";

        /// <summary>
        /// Built once for the class and reused by every fill.
        /// </summary>
        static Regex rgxData = new Regex(dataTagMatch);
        static Regex rgxTransl = new Regex(translTagMatch);

        /// <summary>
        /// Set by FillParamTags and read by PurgeMatch during the regex replacements, which take no
        /// report argument of their own.
        /// </summary>
        static ReportHeaderAndData currentReport = null;

        /// <summary>
        /// Replaces any tagged information in the template with information from a measurement that has been made. Can take either html or a rtf document as input.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public static string FillParamTags(ReportHeaderAndData report, string template)
        {
            // Has to be set before either Replace call, since PurgeMatch reads the report from
            // this field.
            currentReport = report;

            // Changes the caller's report data in place before any value is formatted.
            HackFixL3MaxMin(currentReport);

            string retVal = template;

            var m = rgxData.Matches(retVal);
            // Every data tag is replaced; a key not present in the report comes out as "N/A".
            retVal = rgxData.Replace(retVal, new MatchEvaluator(PurgeMatch));

            var m2 = rgxTransl.Matches(retVal);
            // Runs on the output of the data pass, so text inserted by that pass is also searched
            // for translation tags.
            retVal = rgxTransl.Replace(retVal, new MatchEvaluator(PurgeMatch));
            return retVal;
        }

        static List<string> intValuesNotPassedFailed = new List<string>();

        static ReportManager()
        {
            // For these keys the UC (pass/fail indicator) type does not mean a 0 or 1
            // verdict, so they fall through to their raw string value.
            intValuesNotPassedFailed.AddRange(new string[] { "H8", "H9", "HA", "HB", "HC" });
        }

        /// <summary>
        /// For the pairs HV/HW and HX/HY, when both values are present and the first is smaller,
        /// the two swap so the first holds the larger one; e.g. HV=230.1 and HW=231.4 become
        /// HV=231.4 and HW=230.1. A pair with a missing value is left alone.
        /// </summary>
        private static void HackFixL3MaxMin(ReportHeaderAndData report)
        {
            double? hv, hw, hx, hy;
            hv = report.ReportData.GetDouble("HV");
            hw = report.ReportData.GetDouble("HW");

            if (hv != null && hw != null && hv < hw)
            {
                report.ReportData["HV"] = (double)hw;
                report.ReportData["HW"] = (double)hv;
            }

            hx = report.ReportData.GetDouble("HX");
            hy = report.ReportData.GetDouble("HY");

            if (hx != null && hy != null && hx < hy)
            {
                report.ReportData["HX"] = (double)hy;
                report.ReportData["HY"] = (double)hx;
            }
        }

        private static string PurgeMatch(Match m)
        {
            string tagText = String.Empty;
            // Starts at 1 because group 0 is the whole match, RTF tokens included; the numbered
            // groups hold only the tag's own characters.
            for (int i = 1; i < m.Groups.Count; i++)
            {
                tagText += m.Groups[i].Value;
            }

            // instead of the use of "regular" parentheses I use catching parentheses for the preceding group. Because of this I must limit these matches to the first and the last.
            tagText = Regex.Replace(tagText, rtfGarbageCatch, new MatchEvaluator(PurgeSubMatch));
            // After stripping, a translation tag still starts with its ";", while a data tag
            // starts with "<".
            if (tagText.StartsWith(";"))
            {
                // Drops the leading ";"; the closing one was never captured, e.g. ";MEAS{\i
                // _}MAX;" ends up as "MEAS_MAX".
                string toTranslate = tagText.Substring(1, tagText.Length-1);

                return GetTranslatedString(toTranslate);
            }

            // A stripped data tag is always "<!" plus two characters plus "!>", so this takes the
            // two-character key, e.g. "<!SN!>" gives "SN".
            string key = tagText.Substring(2, tagText.Length-4);

            return GetFormattedValue(currentReport.ReportData,key);
        }

        /// <summary>
        /// Returning an empty string deletes each RTF token, and the empty matches the pattern also
        /// finds leave the text unchanged.
        /// </summary>
        private static string PurgeSubMatch(Match m)
        {
            return "";
        }

        /// <summary>
        /// Special keys are tested first in this order: "DATE", "r1", "r2" to "r5", then any other
        /// key starting with "r"; only after those is the report itself looked up.
        /// </summary>
        private static string GetFormattedValue(Report report, string key)
        {
            if (key.Equals("DATE"))
            {
                // "g" gives short date and short time in the current culture, taken when the
                // report is filled rather than when it was measured.
                return DateTime.Now.ToString("g");
            }
            else if (key.Equals("r1"))
            {
                // Uses the report's overall failed flag, with the coloured pass/fail text.
                return GetFormattedPassedFailedString(!report.IsReportFailed);
            }
            else if (key.Equals("r2") ||
                    key.Equals("r3") ||
                    key.Equals("r4") ||
                    key.Equals("r5"))
            {
                return GetPassedFailedStringMeta(report, key);
            }
            else if (key.StartsWith("r"))
            {
                // "r6" to "r9" also land here; since '6' to '9' lie outside 'a' to 'x', they come
                // back as "?".
                return GetStringMetaKey(report, key);
            }

            if (report.ContainsKey(key))
            {
                
                Object val = report[key];
                Type type = val.GetType();
                // Stays AF when the key is missing from Parser.SysParams, because the lookup's
                // exception is caught below.
                Parameter.ParameterType paramType = Parameter.ParameterType.AF;
                try
                {
                    // Unknown keys throw here, and the exception is swallowed, so they keep the
                    // AF (double) default.
                    paramType = Parser.SysParams[key].Type;
                }
                catch
                {
                    // maybe not found in Parser.SysParams, which is ok and means paramType will be AF (double)
                }
                // Tested before the type check, so a double value prints as a number even when its
                // parameter type is UC.
                if (type.Equals(typeof(Double)))
                {
                    // Formatted with the current culture, so the decimal separator follows the UI
                    // settings.
                    return ((Double)val).ToString();
                }
                else if (paramType == Parameter.ParameterType.UC)
                {                   
                    // An empty string is shown as blank, "0" as failed and any other value as passed.
                    // Excluded keys fall through to val.ToString().
                    if (!intValuesNotPassedFailed.Contains(key))  // don't use vars with value 0 = passed and 1 = failed for H8 .. HC
                    {
                        if (((string)val) == "")
                        {
                            return "";
                        }
                        return GetFormattedPassedFailedString(((string)val) != "0");
                    }                                        
                }
                else if (type.Equals(typeof(DateTime)))
                {
                    DateTime time = (DateTime)val;
                    // HACK: hard to tell if a datetime param is null
                    if (time < DateTime.Parse("2000-01-01"))
                    {
                        // Any date earlier than 2000-01-01 prints as " - " instead of a time.
                        return " - "; 
                    }
                    return time.ToString("g");
                }
                else if (type.Equals(typeof(string)) && key.Equals("C8")) // report name
                {
                    // The stored report name goes through GetDisplayReportName before being shown.
                    string reportTypeName = val.ToString();
                    reportTypeName = GetDisplayReportName(reportTypeName);               
                    return reportTypeName;
                }
                // Also reached by UC keys listed in intValuesNotPassedFailed and by UC values that
                // are not doubles.
                return val.ToString();
            }
            // Key not present in the report data.
            return "N/A";
        }

        /// <summary>
        /// Turns a stored norm name into display text, e.g. "EIFS 2011 OVER 45KV" becomes "EIFS
        /// 2013 OVER 45KV" and "NORSK FORSKRIFT FOL_230V_35KV" becomes "FOL 230V 35KV".
        /// </summary>
        public static string GetDisplayReportName(string reportName)
        {
            if (reportName.StartsWith("EIFS"))
            {
                // Replaces every "2011" anywhere in an EIFS name, not only the first.
                reportName = reportName.Replace("2011", "2013");
            }
            else if (reportName.Equals("FOL_2014_230V_35KV"))
            {
                reportName = "FoL 2014 <35kV";
            }
            else if (reportName.Equals("FOL_2014_35KV_245KV"))
            {
                reportName = "FoL 2014 35-245kV";
            }
            else if (reportName.Equals("FOL_2014_OVER245KV"))
            {
                reportName = "FoL 2014 >245kV";
            }
            else
            {
                reportName = reportName.Replace("NORSK FORSKRIFT ", "").Replace("_", " ");
            }
            return reportName;
        }

        /// <summary>
        /// This returns a fixed norm limit for the keys "ra" to "rx". The harmonic order c - 95 maps
        /// 'a' to 2 and 'x' to 25. Harmonics without a listed limit default to 0.5. For the two EIFS
        /// 2011 norms at 36 kV and above, lower limits apply. Any other second character, or a
        /// failure, yields "?".
        /// </summary>
        private static string GetStringMetaKey(Report report, string key)
        {
            string retVal = "?";
            try
            {                
                if (key.StartsWith("r"))
                {
                    char c = key[1];
                    if (c >= 'a' && c <= 'x')
                    {
                        bool isEifsOver45 = false;
                        // Exact name comparison; any other spelling of these two norms gets the
                        // higher limits of the else branches.
                        if (report.ReportNormName.Equals("EIFS 2011 36KV 45KV") || report.ReportNormName.Equals("EIFS 2011 OVER 45KV"))
                        {
                            isEifsOver45 = true;
                        }

                        int harmonic = c - 95;
                        // Default for every harmonic not handled below, e.g. "re" gives harmonic 6
                        // and so 0.5.
                        double limit = 0.5;
                        if (harmonic == 2)
                        {                            
                            if (isEifsOver45)
                            {
                                limit = 1.9;
                            }
                            else
                            {
                        
                            limit = 2;
                            }
                        }
                        if (harmonic == 3)
                        {
                            if (isEifsOver45)
                            {
                                limit = 3;
                            }
                            else
                            {
                                limit = 5;
                            }
                        }
                        if (harmonic == 4)
                        {
                            limit = 1;
                        }
                        if (harmonic == 5)
                        {
                            if (isEifsOver45)
                            {
                                limit = 5;
                            }
                            else
                            {
                                limit = 6;
                            }
                        }
                        if (harmonic == 7)
                        {
                            if (isEifsOver45)
                            {
                                limit = 4;
                            }
                            else
                            {
                                limit = 5;
                            }
                        }
                        if (harmonic == 9)
                        {
                            if (isEifsOver45)
                            {
                                limit = 1.3;
                            }
                            else
                            {
                                limit = 1.5;
                            }
                        }
                        if (harmonic == 11)
                        {
                            if (isEifsOver45)
                            {
                                limit = 3;
                            }
                            else
                            {
                                limit = 3.5;
                            }
                        }
                        if (harmonic == 13)
                        {
                            if (isEifsOver45)
                            {
                                limit = 2.5;
                            }
                            else
                            {
                                limit = 3;
                            }
                        }
                        if (harmonic == 15)
                        {
                            limit = 0.5;
                        }
                        if (harmonic == 17)
                        {
                            limit = 2;
                        }
                        // e.g. "rr" is 'r' - 95 = 19, giving 1.5 for both norm groups.
                        if (harmonic == 19 || harmonic == 23 || harmonic == 25)
                        {
                            limit = 1.5;
                        }
                        if (harmonic == 21)
                        {
                            limit = 0.5;
                        }

                        // Formatted with the current culture, so 1.5 may be written as "1,5".
                        retVal = limit.ToString();
                    }
                }                
            }            
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// r2 and r4 pass when QW or QZ is exactly 0; r3 and r5 pass when QV or QY is at most the
        /// limit stored under VV or VW. Any exception from a lookup or a cast to double falls to
        /// the catch and gives "?", and so does any other key, since passed stays null.
        /// </summary>
        private static string GetPassedFailedStringMeta(Report report, string key)
        {
            string passedFailedVal = "?";
            try
            {
                bool? passed = null;
                switch (key)
                {
                    case "r2":                        
                        {                            
                            passed = (double)report["QW"] == 0; // blank, passed or failed
                        }
                        break;
                    case "r3":
                        {
                            passed = (double)report["QV"] <= (double)report["VV"]; // is not blank and is less or equal to threshold
                        }
                        break;
                    case "r4":
                        {
                            passed = (double)report["QZ"] == 0; // blank, passed or failed
                        }
                        break;
                    case "r5":
                        {
                            passed = (double)report["QY"] <= (double)report["VW"]; // is not blank and is less or equal to threshold
                        }
                        break;
                }

                if (passed != null)
                {
                    // Unlike GetFormattedPassedFailedString, no RTF colour word is put in front of
                    // the text.
                    passedFailedVal = ((bool)passed) ? 
                                   GetUnicodeEscaped(AppTextsCalrevel.REPORT_PASSED) : 
                                   GetUnicodeEscaped(AppTextsCalrevel.REPORT_FAILED);

                }                
            }            
            catch
            {
                passedFailedVal = "?";
            }
            return passedFailedVal;
        }

        /// <summary>
        /// \cf11 and \cf6 are RTF words that pick entries 11 and 6 of the template's own colour
        /// table as the text colour, so the shown colour depends on the template.
        /// </summary>
        private static string GetFormattedPassedFailedString(bool passed)
        {
            if (passed)
            {
                return @"\cf11 " + GetUnicodeEscaped(AppTextsCalrevel.REPORT_PASSED);
            }
            else
            {
                return @"\cf6 " + GetUnicodeEscaped(AppTextsCalrevel.REPORT_FAILED); 
            }
        }

        /// <summary>
        /// The format "\'{0}" with "x2" matches RTF's \'hh escape for a character given by two
        /// lowercase hex digits; if the conversion throws, the text is returned unescaped.
        /// </summary>
        private static string GetUnicodeEscaped(string s)
        {
            try
            {                
                return ZalraNo.Parsing.Parser.StringToAsciiWithEscape(s, @"\'{0}","x2");
            }
            catch
            {
            }
            return s;
        }

        // use first AppTextsReports, then AppTextCalrevel then PHASE
        internal static string GetTranslatedString(string key)
        {
            // A "G_" prefix translates the rest of the key and lowercases the result, e.g. "G_PH"
            // gives the lowercase form of the text for "PH"; the prefix may repeat, since the call
            // recurses.
            if (key.StartsWith("G_"))
            {
                return GetTranslatedString(key.Substring(2)).ToLower();
            }

            // GetString without a culture argument looks the key up for the thread's current UI
            // culture.
            string translatedString = AppTextsReports.ResourceManager.GetString(key);

            if (string.IsNullOrEmpty(translatedString))
            {
                translatedString = AppTextsCalrevel.ResourceManager.GetString(key);
            }

            if (string.IsNullOrEmpty(translatedString))
            {

                switch (key)
                {
                    case "PH":
                        translatedString = AppTextsCalrevel.PHASE;
                        break;
                }
            }
            if (string.IsNullOrEmpty(translatedString))
            {
                // A key found nowhere shows as "?" in the report.
                translatedString = "?";
            }
            // Escaped last so every path, including "?", passes through the same conversion.
            translatedString = GetUnicodeEscaped(translatedString);
            return translatedString;
        }

        /// <summary>
        /// Generates an Rtf document for a measurement report.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="templateDir"></param>
        /// <returns></returns>
        public static string GenerateRtfReport(ReportHeaderAndData report, string templateDir)
        {
            try
            {
                // Returns null when neither a norm-specific nor a generic template exists in
                // templateDir.
                string templateFile = GetTemplateFileName(report, templateDir);

                if (templateFile == null)
                {
                    // Placeholder {1} is the directory and {0} the norm, in that argument order.
                    throw new Exception(string.Format("No template found in template directory {1} for norm {0}", report.Norm, templateDir));
                }

                string tFile = Path.Combine(templateDir, templateFile);

                string template = null;
                // StreamReader reads UTF-8 by default and switches encoding only when the file
                // starts with a byte-order mark.
                using (StreamReader sr = new StreamReader(tFile))
                {
                    template = sr.ReadToEnd();
                }

                return ReportManager.FillParamTags(report, template);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Gets the template file name.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="templateDir"></param>
        /// <returns></returns>
        public static string GetTemplateFileName(ReportHeaderAndData report, string templateDir)
        {
            
            string normName = report.ReportData.ReportNormName;

            string reportRevision = report.ReportData.ReportRevision;

            // Only .rtf files directly in templateDir are read; full paths are cut to file names
            // so IsValidTemplate can compare prefixes.
            string[] fileNames = Directory.GetFiles(templateDir, "*.rtf", SearchOption.TopDirectoryOnly);
            List<string> templateFiles = new List<string>();
            foreach (string fileName in fileNames)
            {
                templateFiles.Add(Path.GetFileName(fileName));
            }


            string langCode = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; 
            // First choice: a file for this norm in the UI language, e.g. norm "EN 50160 LV" with
            // UI language "de" needs a name starting with "EN 50160 LV" and ending "de.rtf". Find
            // returns the first such name in directory listing order.
            string templateFile = templateFiles.Find(delegate(string t) { return IsValidTemplate(t, normName, langCode); });

            // Second choice language: "sv" for norms starting "NORSK ", "en" for all others.
            string defaultLang = normName.StartsWith("NORSK ") ? "sv" : "en";
            if (templateFile == null)
            {
                templateFile = templateFiles.Find(delegate(string t) { return IsValidTemplate(t, normName, defaultLang); });
            }

            if (templateFile != null)
            {
                return templateFile;
            }
            else
            {
                string genericTemplateFile = null;

                // Generic names are built from the norm name only and used only if that exact file
                // exists.
                if (normName.StartsWith("NORSK"))
                {
                    string voltDir = "HV";
                    string year = "2007";
                    if (normName.Equals("NORSK FORSKRIFT FOL_230V_35KV"))
                    {
                        voltDir = "LV";
                    }
                    // e.g. "NORSK FORSKRIFT FOL_230V_35KV" with revision "2010..." gives
                    // "template_FOL_LV_2010.rtf"; any other NORSK norm with a null revision gives
                    // "template_FOL_HV_2007.rtf".
                    if (reportRevision != null && reportRevision.StartsWith("2010"))
                    {
                        year = "2010";
                    }
                    genericTemplateFile = string.Format("template_FOL_{0}_{1}.rtf", voltDir, year);
                }
                else if (normName.StartsWith("EIFS") )
                {                    
                    if (normName.Equals("EIFS 2011 OVER 45KV"))
                    {
                        genericTemplateFile = "template_EIFS_OVER_45KV_2013.rtf";
                    }
                    else if (normName.Equals("EIFS 2011 UNDER 1KV"))
                    {
                        genericTemplateFile = "template_EIFS_UNDER_1KV_2013.rtf";
                    }
                    else
                    {
                        // Covers every EIFS norm other than the two named above.
                        genericTemplateFile = "template_EIFS_1KV_45KV_2013.rtf";
                    }                
                }
                else if (normName.Equals("FOL_2014_230V_35KV"))
                {
                    genericTemplateFile = "template_FOL_LV_2014.rtf";
                }
                else if (normName.Equals("FOL_2014_35KV_245KV") || normName.Equals("FOL_2014_OVER245KV"))
                {
                    genericTemplateFile = "template_FOL_HV_2014.rtf";
                }
                else if (normName.Equals("EN 50160 HV"))
                {
                    genericTemplateFile = "template_EN_50160_HV.rtf";
                }
                else if (normName.Equals("EN 50160 LV") || normName.Equals("EN 50160 MV"))
                {
                    genericTemplateFile = "template_EN_50160.rtf";
                }
                else
                {
                    // Norms not named in any branch fall back to the general template.
                    genericTemplateFile = "template_GENERAL.rtf";
                }

                if (templateFiles.Contains(genericTemplateFile))
                {                                        
                    return genericTemplateFile;
                }

                // GenerateRtfReport turns this null into an exception naming the norm and
                // directory.
                return null; 
            
            }
        }

        private static bool IsValidTemplate(string fileName, string norm, string language)
        {
            // e.g. with norm "EN 50160 LV" and language "en", "EN 50160 LV_en.rtf" passes and "EN
            // 50160 LV_sp_en.rtf" is rejected by the "_sp_" test.
            if (fileName.StartsWith(norm) &&
                fileName.EndsWith(language + ".rtf") &&
                !fileName.Contains("_sp_"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the default process for displaying this directory.
        /// </summary>
        public static void OpenCommonTemplateDir()
        {
            try
            {
                // The directory is created first so the default program always has a folder to
                // open; TemplateDir is read again on each use and so follows CaMode.
                if (!Directory.Exists(TemplateDir))
                {
                    Directory.CreateDirectory(TemplateDir);                    
                }
                Miscellaneous.StartDefaultProcess(TemplateDir);
            }
            catch
            {
                throw;
            }
        }
    }
}
