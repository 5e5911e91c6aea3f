/*
 * A read-only, scrollable text window that shows whatever string DisplayData is given, replacing
 * the previous text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TeldaVo
{
    /// <summary>
    /// Shows a block of harmonics values as text.
    /// </summary>
    public class DisplayHarmonicsForm : Form
    {
        private TextBox txtData = new TextBox();

        public DisplayHarmonicsForm()
        {
            txtData.Dock = DockStyle.Fill;
            txtData.Multiline = true;
            txtData.ReadOnly = true;
            txtData.ScrollBars = ScrollBars.Both;
            // A fixed-width font keeps columns padded with spaces lined up.
            txtData.Font = new Font(FontFamily.GenericMonospace, 9);
            Controls.Add(txtData);
            ClientSize = new Size(400, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Can be called again on the same form to show a new block.
        /// </summary>
        public void DisplayData(string data)
        {
            txtData.Text = data;
        }
    }
}
