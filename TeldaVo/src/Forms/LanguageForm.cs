/*
 * Lists all specific cultures sorted by display name and preselects the one whose name equals the
 * saved Language. On OK it stores the chosen culture's name and saves the settings, while Cancel
 * closes without changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZalraNo;
using TeldaVo.Properties;

namespace TeldaVo
{
    /// <summary>
    /// Chooses the viewer's language (Settings.Language). The viewer reads it in its constructor,
    /// so the choice applies at the next start.
    /// </summary>
    public class LanguageForm : Form
    {
        private ComboBox cmbLanguage = new ComboBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public LanguageForm()
        {
            List<CultureInfo> cultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
            // Sorting uses the current culture's string comparison, so the order follows the
            // user's language rules.
            cultures.Sort(delegate (CultureInfo a, CultureInfo b) { return string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture); });
            cmbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are CultureInfo objects; DisplayMember makes the list show their
            // DisplayName property, while SelectedItem still returns the object.
            cmbLanguage.DisplayMember = "DisplayName";
            foreach (CultureInfo culture in cultures)
            {
                cmbLanguage.Items.Add(culture);
                // If no name matches, for example when the setting holds a neutral name such as
                // "en", nothing is selected.
                if (culture.Name == Settings.Default.Language)
                    cmbLanguage.SelectedItem = culture;
            }
            cmbLanguage.SetBounds(12, 12, 300, 21);
            btnOk.Text = AppTextsCalrevel.OK;
            btnOk.SetBounds(156, 44, 75, 25);
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.Text = AppTextsCalrevel.CANCEL;
            btnCancel.SetBounds(237, 44, 75, 25);
            btnCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { cmbLanguage, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Text = AppTextsCalrevel.LANGUAGE;
            ClientSize = new Size(324, 81);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            CultureInfo culture = cmbLanguage.SelectedItem as CultureInfo;
            // With no selection the setting is left unchanged and the form just closes.
            if (culture != null)
            {
                Settings.Default.Language = culture.Name;
                Settings.Default.Save();
            }
            Close();
        }
    }
}
