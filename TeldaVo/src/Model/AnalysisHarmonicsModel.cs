/*
 * Keeps one shared registry of the harmonics picked for display, split into three dictionaries:
 * voltage and current channels, interharmonics of the voltage channels, and P/Q power channels.
 * Each dictionary maps fixed channel keys to lists of DisplayedHarmonic, and each entry pairs a
 * channel key, a harmonic number and a color with an optional data list. The Reset methods rebuild
 * the keys, and the Add methods append to the list under an existing key, so a key not created by
 * the matching Reset throws KeyNotFoundException. The getters hand out the live dictionaries, so
 * every caller shares and can change the same state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TeldaVo.Model
{
    class AnalysisHarmonicsModel
    {
        /// <summary>
        /// The single shared instance, created on the first GetInstance call.
        /// </summary>
        private static AnalysisHarmonicsModel analysisHarmonicsModel;

        /// <summary>
        /// Defaults to true and is only stored here, for callers to read.
        /// </summary>
        private bool percOfFundamental = true;
        public bool PercOfFundamental
        {
            get { return percOfFundamental; }
            set { percOfFundamental = value; }
        }

        /// <summary>
        /// After ResetUIHarm this holds exactly the keys U1 to U4 and I1 to I4.
        /// </summary>
        private Dictionary<String, List<DisplayedHarmonic>> uiVals =
        new Dictionary<String, List<DisplayedHarmonic>>();


        /// <summary>
        /// Holds only U1 to U4, so AddInterVal with a current key such as "I1" throws.
        /// </summary>
        private Dictionary<String, List<DisplayedHarmonic>> interHarmVals =
                new Dictionary<String, List<DisplayedHarmonic>>();


        /// <summary>
        /// Holds only P1 to P4 and Q1 to Q4.
        /// </summary>
        private Dictionary<String, List<DisplayedHarmonic>> powVals =
        new Dictionary<String, List<DisplayedHarmonic>>();


        /// <summary>
        /// The constructor is private, so instances come only from GetInstance, and ResetAll
        /// creates the keys so that Add calls work right after construction.
        /// </summary>
        private AnalysisHarmonicsModel()
        {
            ResetAll();
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static AnalysisHarmonicsModel GetInstance()
        {
            if (analysisHarmonicsModel == null)
            {
                analysisHarmonicsModel = new AnalysisHarmonicsModel();
            }

            return analysisHarmonicsModel;
        }

        public void ResetAll()
        {
            ResetUIHarm();
            ResetInterHarm();
            ResetPowHarm();
        }

        public void ResetUIHarm()
        {
            // Clearing and re-adding drops every selected harmonic, and lists a caller got earlier
            // are no longer in the dictionary.
            uiVals.Clear();
            uiVals.Add("U1", new List<DisplayedHarmonic>());
            uiVals.Add("U2", new List<DisplayedHarmonic>());
            uiVals.Add("U3", new List<DisplayedHarmonic>());
            uiVals.Add("U4", new List<DisplayedHarmonic>());
            uiVals.Add("I1", new List<DisplayedHarmonic>());
            uiVals.Add("I2", new List<DisplayedHarmonic>());
            uiVals.Add("I3", new List<DisplayedHarmonic>());
            uiVals.Add("I4", new List<DisplayedHarmonic>());
        }

        public void ResetInterHarm()
        {
            interHarmVals.Clear();
            interHarmVals.Add("U1", new List<DisplayedHarmonic>());
            interHarmVals.Add("U2", new List<DisplayedHarmonic>());
            interHarmVals.Add("U3", new List<DisplayedHarmonic>());
            interHarmVals.Add("U4", new List<DisplayedHarmonic>());
        }

        public void ResetPowHarm()
        {
            powVals.Clear();
            powVals.Add("P1", new List<DisplayedHarmonic>());
            powVals.Add("P2", new List<DisplayedHarmonic>());
            powVals.Add("P3", new List<DisplayedHarmonic>());
            powVals.Add("P4", new List<DisplayedHarmonic>());
            powVals.Add("Q1", new List<DisplayedHarmonic>());
            powVals.Add("Q2", new List<DisplayedHarmonic>());
            powVals.Add("Q3", new List<DisplayedHarmonic>());
            powVals.Add("Q4", new List<DisplayedHarmonic>());
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy, so a Reset clears what a caller already
        /// holds.
        /// </summary>
        public Dictionary<String, List<DisplayedHarmonic>> GetUIHarmonics()
        {
            return uiVals;
        }

        public Dictionary<String, List<DisplayedHarmonic>> GetInterHarmonics()
        {
            return interHarmVals;
        }

        public Dictionary<String, List<DisplayedHarmonic>> GetPowHarmonics()
        {
            return powVals;
        }

        /// <summary>
        /// Duplicates are not checked, so adding harmonic 5 on "U1" twice gives two entries.
        /// </summary>
        public void AddUIVal(string key, int harmNo, Color c)
        {
            
            uiVals[key].Add(new DisplayedHarmonic(key, harmNo, c));
        }


        public void AddInterVal(string key, int harmNo, Color c)
        {

            interHarmVals[key].Add(new DisplayedHarmonic(key, harmNo, c));

        }

        public void AddPowVal(string pQChannel, int harmNo, Color c)
        {

            powVals[pQChannel].Add(new DisplayedHarmonic(pQChannel, harmNo, c));

        }

    }


    /// <summary>
    /// One selected harmonic; Data stays null until a caller sets it.
    /// </summary>
    public class DisplayedHarmonic
    {

        private string channel;
        /// <summary>
        /// These defaults never survive, because the only constructor overwrites both fields.
        /// </summary>
        private int harmNo = -1;
        private Color color = Color.Magenta;
        private System.Collections.ArrayList data;

        public int HarmNo
        {
            get { return harmNo; }
            set { harmNo = value; }
        }
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public DisplayedHarmonic(string channel, int harmNo, Color c)
        {
            this.channel = channel;
            this.harmNo = harmNo;
            color = c;
        }

        public System.Collections.ArrayList Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// For example, channel "U1" with harmonic 5 gives "U1-5".
        /// </summary>
        public override string ToString()
        {
            return channel + "-" + harmNo;
        }
    }
}
