using System;
using System.Windows.Forms;
using System.Globalization;

namespace ZalraNo.Utils
{
    /// <summary>
    /// Text box that filters key presses to digits, one decimal separator, minus sign and
    /// backspace; pasted text is not filtered.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            // Bind event
            this.KeyPress += new KeyPressEventHandler(OnKeyPressed);
        }
        private void OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            // Let only numeric input through
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == 8 || e.KeyChar == '-')
            {
                // Whichever of '.' or ',' is typed, the current culture's decimal separator is
                // appended, so the text always parses with the local culture.
                string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    // A second separator is swallowed; the check looks for both characters because
                    // the culture separator may be either one.
                    if (this.Text.IndexOfAny(new char[] { '.' ,',' }) == -1)
                    {
                        // Only one comma will be allowed
                        this.Text += decimalSeparator;
                        // Any value past the text length puts the caret at the end, since the
                        // separator was appended rather than inserted at the caret.
                        this.SelectionStart = 100; // Force cursor to stay at the end of the line
                        this.SelectionLength = 0;
                    }
                    e.Handled = true; // Don't let this get passed...
                }
                else
                {
                    // All leading zeros are removed automatically when you enter a value
                    if (AllZeroes(this.Text) && e.KeyChar != '0' && e.KeyChar != '.' && e.KeyChar != ',')
                    {
                        // A text of only zeros is cleared before a nonzero digit, backspace or
                        // minus is added, so "00" then "5" gives "5". An empty text also counts as
                        // all zeros.
                        this.Text = "";
                    }
                }
            }
            else e.Handled = true; // don't let any other junk through 
        }
        /// <summary>
        /// Returns true for an empty string.
        /// </summary>
        private bool AllZeroes(string str)
        {
            bool allZeroes = true;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != '0')
                {
                    allZeroes = false;
                }
            }
            return allZeroes;
        }
    }
}
