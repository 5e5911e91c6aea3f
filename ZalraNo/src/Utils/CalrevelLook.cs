/*
 * Provides the shared chart colors. There are three fixed background shades, a fixed color per
 * signal tag, and a 64-color main palette built on first use from four 8-color palettes plus a
 * brightened copy of each. GetColorChangedPalette and ChangeColorWithLimitsCheck scale each RGB
 * channel by a percentage and clamp it to 0–255. CalrevelColorManager copies the main palette plus
 * one more brightened copy, 128 colors in all, and hands them out in a cycle with a bookmark that
 * can be saved and restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ZalraNo.Utils
{
    // 20.1.2015: Added for using the same color palette everywhere
    public static class CalrevelLook
    {
        /// <summary>
        /// Three fully opaque background shades.
        /// </summary>
        public static Color LighterLighter = Color.FromArgb(255, 250, 250, 225);
        public static Color Lighter = Color.FromArgb(255, 225, 225, 200);
        public static Color Darker = Color.FromArgb(255, 212, 214, 186);

        /// <summary>
        /// Filled with eight tags by the static constructor. The dictionary is public and mutable,
        /// and adding a tag that already exists throws an ArgumentException.
        /// </summary>
        private static Dictionary<string, Color> colorsByTag = new Dictionary<string, Color>();
        public static Dictionary<string, Color> ColorsByTag { get { return colorsByTag; } }

        /// <summary>
        /// Built on the first MainPalette read and then reused. The same array is returned each
        /// time, so a change made by one caller is seen by all.
        /// </summary>
        private static Color[] mainPalette = null;
        private static Color[] palette1 = new Color[]{        
            Color.Red, 
            Color.Green, 
            Color.Blue, 
            Color.Purple, 
            Color.FromArgb(255, 128, 0),
            Color.Lime,
            Color.FromArgb(0, 192, 192),  //Cyan
            Color.Magenta };
        private static Color[] palette2 = new Color[]{
            Color.Gray, 
            Color.DarkSlateBlue, 
            Color.DarkSalmon, 
            Color.Maroon,
            Color.Violet,
            Color.DarkKhaki,
            Color.Olive,
            Color.Yellow
            };
        private static Color[] palette3 = new Color[]{
            Color.DarkMagenta, 
            Color.Turquoise, 
            Color.Navy, 
            Color.RosyBrown,
            Color.DarkSeaGreen,
            Color.Firebrick,
            Color.Black,
            Color.ForestGreen
            };
        private static Color[] palette4 = new Color[]{ 
            Color.DarkGoldenrod, 
            Color.IndianRed, 
            Color.Brown, 
            Color.DarkOliveGreen,
            Color.Indigo,
            Color.YellowGreen,
            Color.DarkCyan,
            Color.Orange
        };        
                       
        static CalrevelLook()
        {
            // U1 color changed from Blue to Red 22.4.2015 
            colorsByTag.Add("U1", Color.Red); // Same for UL1 also
            colorsByTag.Add("U2", Color.Green);
            colorsByTag.Add("U3", Color.Blue);
            colorsByTag.Add("U4", Color.Purple);
            // I1 color changed from Red to Orange 22.4.2015 
            colorsByTag.Add("I1", Color.Orange); // Same for I1L and I1N
            colorsByTag.Add("I2", Color.LimeGreen);
            colorsByTag.Add("I3", Color.SteelBlue);
            colorsByTag.Add("I4", Color.Magenta);
        }
        
        public static Color[] MainPalette
        {
            get
            {
                // The order is the 32 base colors in palette order, followed by the same 32 colors
                // brightened by 50 percent per channel.
                if (mainPalette == null)
                {
                    List<Color[]> palettes = new List<Color[]>();
                    List<Color> mainList = new List<Color>();
                    palettes.Add(palette1);
                    palettes.Add(palette2);
                    palettes.Add(palette3);
                    palettes.Add(palette4);
                    foreach (Color[] palette in palettes)
                    {
                        foreach (Color c in palette)
                        {
                            mainList.Add(c);
                        }
                    }
                    foreach (Color[] palette in palettes)
                    {
                        foreach (Color c in GetColorChangedPalette(palette, 50, 50, 50))
                        {
                            mainList.Add(c);
                        }
                    }
                    mainPalette = mainList.ToArray();
                }
                return mainPalette;
                
            }
        }
        // diffR 100=white 0=no change -100 = black
        public static Color[] GetColorChangedPalette(Color[] palette, int diffR, int diffG, int diffB)
        {
            // Applies the same channel changes to every color and returns a new array, leaving the
            // input array unchanged.
            Color[] changed = new Color[palette.Length];
            for (int i = 0; i < palette.Length; i++)
            {
                changed[i] = ChangeColorWithLimitsCheck(palette[i], diffR, diffG, diffB);
            }
            return changed;
        }
        // diffR 100=white 0=no change -100 = black
        public static Color ChangeColorWithLimitsCheck(Color c, int diffR, int diffG, int diffB)
        {
            // Channels below 20 are raised to 20 before scaling, so that even a zero channel can
            // grow.
            int r = Math.Max((int)c.R, 20);
            int g = Math.Max((int)c.G, 20);
            int b = Math.Max((int)c.B, 20);
            
            // Example for Color.Red with +50 on each channel: r = 255 × 1.5 = 382.5, rounded to
            // even as 382, then clamped to 255. g starts at 20 and becomes 30, then gains 2 × 50
            // because the original was below 70, giving 130; b is the same. The result is (255,
            // 130, 130).
            r = (int)Math.Round((100D + diffR) / 100 * r);
            g = (int)Math.Round((100D + diffG) / 100 * g);
            b = (int)Math.Round((100D + diffB) / 100 * b);

            // if really dark value, ensure it really gets little brighter
            if (diffR > 0 && c.R < 70) r += diffR * 2;
            if (diffG > 0 && c.G < 70) g += diffG * 2;
            if (diffB > 0 && c.B < 70) b += diffB * 2;

            // The clamp keeps every channel in 0–255, so Color.FromArgb never sees a value out of
            // range.
            r = Math.Min(255, r); r = Math.Max(0, r);
            g = Math.Min(255, g); g = Math.Max(0, g);
            b = Math.Min(255, b); b = Math.Max(0, b);

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Gives out colors in a fixed cyclic order, so consecutive series get different colors.
        /// </summary>
        public class CalrevelColorManager
        {
            private List<Color> colors;
            private int index = 0;
            private int resetPoint = 0;
            /// <summary>
            /// Reading MainPalette first makes sure the mainPalette field is built before it is
            /// passed to GetColorChangedPalette below.
            /// </summary>
            public CalrevelColorManager()
            {
                colors = new List<Color>();
                foreach (Color c in CalrevelLook.MainPalette)
                {
                    colors.Add(c);
                }
                Color[] changedMain = CalrevelLook.GetColorChangedPalette(CalrevelLook.mainPalette, 50, 50, 50);
                foreach (Color c in changedMain)
                {
                    colors.Add(c);
                }
            }
            /// <summary>
            /// Returns the color at the cursor and advances it, wrapping to 0 after the last of the
            /// 128 colors.
            /// </summary>
            public Color Get()
            {
                Color c = colors[index];
                index++;
                if (index >= colors.Count) index = 0;
                return c;
            }

            /// <summary>
            /// Saves the cursor so that SetToMemorized can repeat the same color sequence; the
            /// saved point starts at 0.
            /// </summary>
            public void Memorize()
            {
                resetPoint = index;
            }
            public void SetToMemorized()
            {
                index = resetPoint;
            }
        }
    }
}
