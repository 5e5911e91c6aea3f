/*
 * Edits three saved viewer options with check boxes. Showing the form copies the current settings
 * into the boxes, and OK writes them back and saves them. Cancel, Escape or the close box only
 * hide the form, so unsaved ticks are dropped and the single instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraNo;
using TeldaVo.Properties;

namespace TeldaVo.Forms
{
    /// <summary>
    /// Edits the viewer's settings. The viewer keeps one instance, so closing only hides it; the
    /// boxes are read from the settings each time it is shown.
    /// </summary>
    public class ConfigurationForm : Form
    {
        private CheckBox chkSaveOnClose = new CheckBox();
        private CheckBox chkClearOnLoad = new CheckBox();
        private CheckBox chkOpenOverview = new CheckBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public ConfigurationForm()
        {
            chkSaveOnClose.Text = AppTexts_TeldaVo.SAVE_ON_CLOSE;
            chkClearOnLoad.Text = AppTexts_TeldaVo.CLEAR_ON_FILE_LOAD;
            chkOpenOverview.Text = AppTexts_TeldaVo.OPEN_OVERVIEW_ON_LOAD;
            btnOk.Text = AppTextsCalrevel.OK;
            btnCancel.Text = AppTextsCalrevel.CANCEL;
            // The boxes are stacked 28 pixels apart from y = 12, so after three of them y is 96;
            // the buttons then sit at 104 and the client height becomes 141.
            int y = 12;
            foreach (Control c in new Control[] { chkSaveOnClose, chkClearOnLoad, chkOpenOverview })
            {
                c.SetBounds(12, y, 330, 24);
                y += 28;
                Controls.Add(c);
            }
            btnOk.SetBounds(186, y + 8, 75, 25);
            btnCancel.SetBounds(267, y + 8, 75, 25);
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.Click += delegate { Hide(); };
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Text = AppTextsCalrevel.SETTINGS;
            ClientSize = new Size(354, y + 45);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Reloading on every show, not once in the constructor, discards ticks left over from
            // an earlier Cancel.
            if (Visible)
            {
                chkSaveOnClose.Checked = Settings.Default.SaveChannelsToView;
                chkClearOnLoad.Checked = Settings.Default.ClearLtdChkBoxesOnFileLoad;
                chkOpenOverview.Checked = Settings.Default.OpenOverviewOnLoad;
            }
            base.OnVisibleChanged(e);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Settings.Default.SaveChannelsToView = chkSaveOnClose.Checked;
            Settings.Default.ClearLtdChkBoxesOnFileLoad = chkClearOnLoad.Checked;
            Settings.Default.OpenOverviewOnLoad = chkOpenOverview.Checked;
            // Save persists all three values together; without it the change would last only for
            // this run.
            Settings.Default.Save();
            Hide();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is turned into a hide; other reasons, such as the
            // application exiting, let the form close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
