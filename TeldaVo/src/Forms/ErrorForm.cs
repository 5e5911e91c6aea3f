/*
 * A dialog with a label for the message, a scrolling, unwrapped text box for the trace and an OK
 * button; callers set InfoMessage and TraceMessage before showing it.
 */
using System.Drawing;
using System.Windows.Forms;
using ZalraNo;

namespace TeldaVo
{
    /// <summary>
    /// Modal error dialog: the message, and below it the exception text.
    /// </summary>
    public class ErrorForm : Form
    {
        private Label lblInfo = new Label();
        private TextBox txtTrace = new TextBox();
        private Button btnOk = new Button();

        public ErrorForm()
        {
            lblInfo.Dock = DockStyle.Top;
            lblInfo.Height = 40;
            lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            txtTrace.Dock = DockStyle.Fill;
            txtTrace.Multiline = true;
            txtTrace.ReadOnly = true;
            txtTrace.ScrollBars = ScrollBars.Both;
            txtTrace.WordWrap = false;
            btnOk.Dock = DockStyle.Bottom;
            btnOk.Text = AppTextsCalrevel.OK;
            // With DialogResult set, clicking OK ends ShowDialog with OK and closes the form
            // without any click handler.
            btnOk.DialogResult = DialogResult.OK;
            // Windows Forms docks the last-added control first, so the label and the button take
            // their edges before the trace box fills the rest.
            Controls.Add(txtTrace);
            Controls.Add(btnOk);
            Controls.Add(lblInfo);
            AcceptButton = btnOk;
            Text = AppTextsCalrevel.ERROR;
            ClientSize = new Size(560, 300);
            StartPosition = FormStartPosition.CenterParent;
        }

        public string InfoMessage
        {
            get { return lblInfo.Text; }
            set { lblInfo.Text = value; }
        }

        public string TraceMessage
        {
            get { return txtTrace.Text; }
            set { txtTrace.Text = value; }
        }
    }
}
