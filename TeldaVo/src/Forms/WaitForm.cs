using System;
using System.Drawing;
using System.Windows.Forms;

namespace TeldaVo
{
    /// <summary>
    /// Small modeless progress window: a text line and a progress bar.
    /// </summary>
    public class WaitForm : Form
    {
        public Label textLabel = new Label();
        private ProgressBar progressBar = new ProgressBar();

        public WaitForm()
        {
            textLabel.Dock = DockStyle.Top;
            textLabel.Height = 40;
            textLabel.TextAlign = ContentAlignment.MiddleCenter;
            progressBar.Dock = DockStyle.Top;
            Controls.Add(progressBar);
            Controls.Add(textLabel);
            ClientSize = new Size(320, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
        }

        public void SetTitle(string title)
        {
            Text = title;
        }

        /// <summary>
        /// Shows the part done (0 to 1) and a text. A fraction of -1 shows the text as an error.
        /// </summary>
        public void SetState(double fraction, string text)
        {
            textLabel.Text = text;
            if (fraction == -1)
            {
                textLabel.ForeColor = Color.Red;
                progressBar.Visible = false;
            }
            else
            {
                progressBar.Value = (int)Math.Round(Math.Max(0, Math.Min(1, fraction)) * 100);
            }
            Update();
        }
    }
}
