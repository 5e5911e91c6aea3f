using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace MiviRix
{
    /// <summary>
    /// Replaces tagged information in a template with measured input and creates a text based report.
    /// </summary>
    public static class ReportGenerator
    {
        /// <summary>
        /// These patterns duplicate those in ReportManager, and both must stay in step with the
        /// template tag syntax.
        /// </summary>
        private static string rtfGarbageCatch = @"(\{\s*|\}\s*|\\[\w-]+\s*)*";
        private static string rtfGarbage = @"(?:\{\s*|\}\s*|\\[\w-]+\s*)*";
        private static string validDataTagLetter = @"([^\{\}\\])";
        private static string validTranslTagLetter = @"(?:[A-Z_])"; //no parentheses!
        private static string dataTagMatch = @"(<)" + rtfGarbage + @"(!)" + rtfGarbage + validDataTagLetter + rtfGarbage + validDataTagLetter + rtfGarbage + @"(!)" + rtfGarbage + @"(>)";
        private static string translTagMatch = @"(;)" + rtfGarbage + string.Format(@"((?:{0}{1})+)", validTranslTagLetter, rtfGarbage) + @"(?:;)";

        private static Regex rgxData = new Regex(dataTagMatch);
        private static Regex rgxTransl = new Regex(translTagMatch);


        /// <summary>
        /// This static dictionary holds the values for the current call, so GenerateGeneric must
        /// not run concurrently.
        /// </summary>
        private static Dictionary<string, string> currentTagValues = new Dictionary<string, string>();

        private static string PurgeMatch(Match m)
        {
            string tagText = String.Empty;
            for (int i = 1; i < m.Groups.Count; i++)
            {
                tagText += m.Groups[i].Value;
            }


            // instead of the use of "regular" parentheses I use catching parentheses for the preceding group. Because of this I must limit these matches to the first and the last.
            tagText = Regex.Replace(tagText, rtfGarbageCatch, new MatchEvaluator(PurgeSubMatch));
            if (tagText.StartsWith(";"))
            {
                string toTranslate = tagText.Substring(1, tagText.Length - 1);

                return ReportManager.GetTranslatedString(toTranslate);
            }

            string key = tagText.Substring(2, tagText.Length - 4);

            // A data tag whose key is not in the dictionary throws KeyNotFoundException and aborts
            // the whole fill.
            return currentTagValues[key];
        }

        private static string PurgeSubMatch(Match m)
        {
            return "";
        }

        /// <summary>
        /// Generates a human readable report.
        /// </summary>
        /// <param name="tagsValues"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public static string GenerateGeneric(Dictionary<string, string> tagsValues, string template)
        {
            // The caller's dictionary is kept by reference and read while replacing.
            currentTagValues = tagsValues;

            string retVal = template;

            var m = rgxData.Matches(retVal);
            retVal = rgxData.Replace(retVal, new MatchEvaluator(PurgeMatch));

            var m2 = rgxTransl.Matches(retVal);
            retVal = rgxTransl.Replace(retVal, new MatchEvaluator(PurgeMatch));
            return retVal;            
        }


        /// <summary>
        /// Generates a calibration certificate.
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="certNo"></param>
        /// <param name="modelName"></param>
        /// <param name="recommendedCalibrationInterval"></param>
        /// <param name="calibrationEquipment"></param>
        /// <param name="person"></param>
        /// <param name="templatePath"></param>
        /// <returns></returns>
        public static string GenerateCalibrationCertificate(string serial, string certNo, string modelName, string recommendedCalibrationInterval, string calibrationEquipment, string person, string templatePath)
        {            
            try
            {
                string template = null;
                using (StreamReader sr = new StreamReader(templatePath))
                {
                    template = sr.ReadToEnd();
                }

                // An invariant culture with an explicit pattern gives a fixed form such as "3 Mar
                // 2015", whatever the UI culture is.
                string dateStr = DateTime.Now.ToString("d MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

                // Each of these keys must appear as a data tag such as "<!SN!>" in the template. A
                // tag in the template that is missing from this dictionary makes the fill throw.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("SN", serial);
                dic.Add("NO", certNo);
                dic.Add("ME", modelName);
                dic.Add("CI", recommendedCalibrationInterval);
                dic.Add("EQ", calibrationEquipment);
                dic.Add("PR", person);
                dic.Add("DT", dateStr);
                

                return GenerateGeneric(dic, template);
            }
            catch
            {
                throw;
            }
        }
    }
}
