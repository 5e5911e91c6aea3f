/*
 * Handles the menu, button, check box and background-worker events of the MPQ event viewer. Most
 * handlers either copy a control's state into settings on AnalyzeControler or show a helper form
 * placed relative to this form. The PQDif export runs in three steps. The menu handler picks the
 * files and starts bgwPQDif. DoWork converts each file with an external PQDIF.exe and reports one
 * progress step per file. RunWorkerCompleted closes the wait form and lists the files that
 * succeeded or failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ZalraNo;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using ZalraNo.Utils;
using TeldaVo.Model;
using TeldaVo.Utils;
using System.Diagnostics;

namespace TeldaVo
{
    /// <summary>
    /// Display MPQ events in this form. It will popup when an event is opened
    /// from the main form.
    /// </summary>
    public partial class MPQViewer : Form
    {
        /// <summary>
        /// Sums the channels 9, 10 and 11 of the long time data "0012" and scales
        /// the sums by the sample rate into kilo units per hour and per day.
        /// </summary>
        public void UpdateEnergyCalculations()
        {
            try
            {
                // Only the long time data stored under the key "0012" is used; without it the
                // method does nothing.
                if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0012"))
                {
                    LongTimeData longTimeData = AnalyzeControler.Mpq.LongTimeDataCollection["0012"];
                    double iJoule = 0, vJoule = 0, powerJoule = 0;
                    // Channels 9, 10 and 11 are read by position, so a collection with fewer
                    // entries throws. The empty catch at the end then leaves the method with
                    // nothing computed.
                    ChannelDataModel voltageChannel = longTimeData.ChannelData[9];

                    for (int i = 0; i < voltageChannel.Values.Count; i++)
                    {
                        double d1 = (double)voltageChannel.Values[i];

                        // Double.Equals, unlike ==, treats NaN as equal to NaN, so this test skips
                        // NaN samples and they add nothing to the sum.
                        if (!d1.Equals(Double.NaN))
                        {
                            iJoule += (double)voltageChannel.Values[i];
                        }
                    }


                    ChannelDataModel currentU1Channel = longTimeData.ChannelData[10];

                    for (int i = 0; i < currentU1Channel.Values.Count; i++)
                    {
                        double d1 = (double)currentU1Channel.Values[i];
                        if (!d1.Equals(Double.NaN))
                        {
                            vJoule += (double)currentU1Channel.Values[i];
                        }
                    }

                    ChannelDataModel powerChannel = longTimeData.ChannelData[11];

                    for (int i = 0; i < powerChannel.Values.Count; i++)
                    {
                        if (!((double)powerChannel.Values[i]).Equals(Double.NaN))
                        {
                            powerJoule += (double)powerChannel.Values[i];
                        }
                    }
                    // Multiplying each sum by SampleRate and dividing by 3600 gives hour units,
                    // and the division by 1000 below gives kilo units. For example, a sum of 7200
                    // with SampleRate 1 becomes 2, then 0.002.
                    iJoule = iJoule * longTimeData.SampleRate / 3600d;
                    vJoule = vJoule * longTimeData.SampleRate / 3600d;
                    powerJoule = powerJoule * longTimeData.SampleRate / 3600d;

                    iJoule /= 1000;
                    vJoule /= 1000;
                    powerJoule /= 1000;

                    DateTime startTime = longTimeData.StartTime;
                    DateTime stopTime = startTime;

                    stopTime = longTimeData.StopTime;

                    TimeSpan t = stopTime - startTime;

                    // The totals are scaled to a 24-hour average, so 0.002 over a 48-hour span
                    // gives 0.002 * 24 / 48 = 0.001. If StopTime equals StartTime, TotalHours is 0
                    // and the double division yields infinity or NaN instead of throwing.
                    double avgI = (iJoule * 24) / t.TotalHours;
                    double avgU = (vJoule * 24) / t.TotalHours;
                    double avgPow = (powerJoule * 24) / t.TotalHours;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This is the normal way to exit the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
            Dispose();
        }

        /// <summary>
        /// Opens the language form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LanguageForm languageForm = new LanguageForm();
            // The language form is modeless and owned by this form, and a new one is created on
            // every click.
            languageForm.Show(this);
        }

        /// <summary>
        /// Report generation is not in use in this version.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void generateReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Opens the DisplayHarmonicsForm with the data held in the button's tag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayHarmonics(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // The button's Tag must hold a string with the harmonics data, or the cast throws.
            // ShowDialog blocks this form until the harmonics form is closed.
            string dataStr = (string)button.Tag;
            DisplayHarmonicsForm displayForm = new DisplayHarmonicsForm();
            displayForm.DisplayData(dataStr);
            displayForm.ShowDialog();
        }

        /// <summary>
        /// Selects the norm for the measured values. The first entry is the
        /// configuration of the opened file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxNorm_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 stands for the opened file's own configuration. Every other entry is looked
            // up in norms by its displayed text, so the combo box items and the norms keys have to
            // match.
            if (comboBoxNorm.SelectedIndex == 0)
            {
                this.selectedNorm = AnalyzeControler.Mpq.Configuration;
            }
            else { this.selectedNorm = this.norms[(string)this.comboBoxNorm.SelectedItem]; }
        }
        /// <summary>
        /// Shows the form with a summary of all measured values. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSummary_Click(object sender, EventArgs e)
        {
            if (summaryForm != null)
            {
                // Form.Show with an owner throws if the form is already visible, so it is hidden
                // first; this also brings an open summary back up. Nothing happens until
                // summaryForm has been created.
                summaryForm.Visible = false;
                summaryForm.Show(this);
            }
        }
        /// <summary>
        /// Opens the color dialog, to change the graph channel colors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorChange_Click(object sender, EventArgs e)
        {
            FormUtils.setColor(colorDialog, (Control)sender);
        }

        /// <summary>
        /// This saves the comments made to the event file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveCommentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = AppTextsCalrevel.MPQ_FILES + "|*.mpq2;*.mpq";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // fullFilePath is the source file and saveDialog.FileName is the target. An empty
                // source path skips the save even after the user confirmed the dialog.
                if (fullFilePath.Length > 0)
                {
                    // A path without either extension gets ".mpq" appended, so "event" becomes
                    // "event.mpq". The field keeps the changed value for later saves.
                    if (!fullFilePath.EndsWith(".mpq") && !fullFilePath.EndsWith(".mpq2"))
                    {
                        fullFilePath += ".mpq";
                    }
                    MPQParser.SaveOverview(AnalyzeControler.Mpq, fullFilePath, saveDialog.FileName);
                }
            }
        }
        private void chkCombine_U_I_CheckedChanged(object sender, EventArgs e)
        {
            // The check box state is copied straight into AnalyzeControler; no redraw is started
            // here.
            AnalyzeControler.CombineU_I = this.chkCombine_U_I.Checked;
        }

        private void btnIndHarm_Click(object sender, EventArgs e)
        {
            ShowHarmonicsForm(uiHarmForm);
        }

        /// <summary>
        /// Positions and displays the given harmonics form.
        /// </summary>
        /// <param name="harmForm"></param>
        private void ShowHarmonicsForm(IndividualHarm harmForm)
        {
            // A manual start position makes the Location set below take effect.
            harmForm.StartPosition = FormStartPosition.Manual;
            Point p = this.Location;
            // The form's top-left corner lands 500 pixels left of this form's right edge and 20
            // pixels below its top. With this form at (100, 50) and 1200 wide, that gives (800,
            // 70).
            p.Offset(this.Width - 500, 20);
            harmForm.Location = p;
            // Hiding before showing re-displays an already open form at the new location.
            harmForm.Hide();
            harmForm.Show();
        }
        /// <summary>
        /// Opens the harmonics timeline slider.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHarmSlider_Click(object sender, EventArgs e)
        {
            try
            {
                bool isHmUChecked = false, isUharmReady = false;
                {
                    // isHmUChecked becomes true if any checked check box, one group level inside
                    // groupBox32, has a tag starting with "HM_U". A check box whose tag is not a
                    // string makes this throw, and the outer catch then ends the click silently.
                    foreach (Control c in groupBox32.Controls)
                        if (c is GroupBox)
                            foreach (Control c2 in c.Controls)
                                if (c2 is CheckBox)
                                    if (((String)c2.Tag).StartsWith("HM_U"))
                                        if (((CheckBox)c2).Checked)
                                            isHmUChecked = true;
                }
                // This call runs before the UI harmonics in AnalysisHarmonicsModel are read, so
                // the check below sees the state left by it.
                uiHarmForm.SetHarmonicsValuesToShow();
                {
                    var dic = AnalysisHarmonicsModel.GetInstance().GetUIHarmonics();
                    foreach (String s in dic.Keys)
                        if (s.StartsWith("U") && dic[s].Count > 0)
                            isUharmReady = true;
                }
                // The slider opens only when both hold: at least one HM_U check box is checked,
                // and some key starting with "U" has at least one value. Otherwise the user is
                // asked to select harmonics first.
                if (!isHmUChecked || !isUharmReady)
                {
                    MessageBox.Show(AppTexts_TeldaVo.SELECT_THD_HARM_FIRST);
                    return;
                }

                // The form is redrawn before the slider appears. The slider is then placed 50
                // pixels right of and 400 pixels below this form's top-left corner.
                this.ReDraw();
                harmSlider.StartPosition = FormStartPosition.Manual;
                Point p = this.Location;
                p.Offset(50, 400);
                harmSlider.Location = p;
                harmSlider.Hide();
                harmSlider.Show();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Activate and disable calculation values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAuto_CheckedChanged(object sender, EventArgs e)
        {
            // The four calculation check boxes can be edited only while automatic mode is off.
            // Switching it on also applies SetRMSCurveDigit.
            this.eaRmsCheckBox.Enabled = this.eaCurvCheckBox.Enabled = this.eaDigitChkBox.Enabled = this.chkAC1Hz.Enabled = ! this.chkAuto.Checked;
            if (this.chkAuto.Checked)
                this.SetRMSCurveDigit();
        }

        /// <summary>
        /// Sets whether flagged values are shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxShowFlaggedValues_CheckedChanged(object sender, EventArgs e)
        {
            AnalyzeControler.ShowFlaggedValues = this.checkBoxShowFlaggedValues.Checked;
        }

        /// <summary>
        /// Sets whether the diagrams show the min max lines.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_ShowMinMaxLines_CheckedChanged(object sender, EventArgs e)
        {
            AnalyzeControler.ShowMaxMinLines = this.checkBox_ShowMinMaxLines.Checked;
        }

        /// <summary>
        /// Opens settingsform.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The existing settings form is reused; hiding and showing brings it back up instead
            // of creating a new one.
            settingsForm.Hide();
            settingsForm.Show();
        }
        /// <summary>
        /// Always reports the license as not valid.
        /// </summary>
        /// <returns></returns>
        private bool CheckLicense()
        {
            bool valid = false;
            return valid;
        }

        /// <summary>
        /// License installation is not in use.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void installLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the professional analysis of the shown event. One has to be in an event to be able to analyse it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAnalysisProfessional_Click(object sender, EventArgs e)
        {
            // The analysis opens only for a shown event that has recorded WAVE data; otherwise the
            // click does nothing.
            if (CurrentlyShownEvent != null && EventHelper.GetRecordedData(CurrentlyShownEvent, RecordDataModel.EventDataType.WAVE) != null)
            {
                EventAnalysisProfessional analysisForm = new EventAnalysisProfessional(CurrentlyShownEvent);
                analysisForm.Show();
            }
        }
        /// <summary>
        /// Exports the selected files to pqdif-files.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pqdifToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // BackgroundWorker.RunWorkerAsync throws while the worker is busy, so a click during a
            // running export is ignored.
            if (this.bgwPQDif.IsBusy)
            {
                return;
            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = AppTextsCalrevel.MPQ_FILES + "|*.mpq;*.mpq2";
            DialogResult result = ofd.ShowDialog();

            if (result == DialogResult.OK)
            {
                string[] files = ofd.FileNames;
                // The wait cursor and the wait form stay until RunWorkerCompleted resets the
                // cursor and closes the form.
                this.Cursor = Cursors.WaitCursor;

                waitFormPQDif = new WaitForm();
                waitFormPQDif.TopMost = true;
                waitFormPQDif.SetTitle("PQDif export");
                waitFormPQDif.Show();

                // The selected paths reach DoWork as its argument. The dialog only returns OK with
                // at least one file selected, so files[0] exists there.
                this.bgwPQDif.RunWorkerAsync(files);
                
               
                
            }

        }

        private void bgwPQDif_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] files = (string[])e.Argument;
            // Every converted file is copied into the folder of the first selected path.
            string directory = Path.GetDirectoryName(files[0]);

            // The culture and the current directory are saved here and restored in finally,
            // whether or not the export throws.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            string oldPwd = Directory.GetCurrentDirectory();
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                // The converter is started by its bare file name, with the PQDif folder under the
                // program's folder as the current directory.
                Directory.SetCurrentDirectory(Path.Combine(Application.StartupPath, "PQDif"));

                // Working copies go to a TeldaVoPQDif folder under local application data, created
                // on first use.
                string tempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TeldaVoPQDif");
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }
                List<string> successFiles = new List<string>();
                List<string> failedFiles = new List<string>();

                int currentFilesCounter = 0;
                // ProgressPercentage carries a file count and UserState carries the total, not a
                // percentage. ProgressChanged turns the pair into a fraction.
                bgwPQDif.ReportProgress(0, files.Length);

                foreach (String filePath in files)
                {
                    String tmpFile = Path.Combine(tempDir, Path.GetFileName(filePath));
                    String outFilePathPqdif = Path.Combine(tempDir, Path.GetFileNameWithoutExtension(filePath) + ".pqd");
                    String logFilePath = Path.Combine(tempDir, "log_" + Path.GetFileNameWithoutExtension(filePath) + ".txt");

                    // The converter works on a copy of the source. Overwriting replaces any
                    // leftover copy with the same name.
                    File.Copy(filePath, tmpFile, true);

                    Process proc = new Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "PQDIF.exe";
                    // The three arguments are the input copy, the output .pqd and the log file,
                    // each quoted so that paths with spaces stay whole.
                    startInfo.Arguments = String.Format("\"{0}\" \"{1}\" \"{2}\"", tmpFile, outFilePathPqdif, logFilePath);
                    startInfo.CreateNoWindow = true;
                    proc.StartInfo = startInfo;
                    proc.Start();
                    // Each converter run is awaited, so the files are converted one after another.
                    proc.WaitForExit();

                    try
                    {
                        // A missing .pqd after the run raises FileNotFoundException, and only that
                        // marks the file as failed. Any other exception ends the whole export and
                        // reaches RunWorkerCompleted as e.Error.
                        File.Copy(outFilePathPqdif, Path.Combine(directory, Path.GetFileNameWithoutExtension(filePath) + ".pqd"), true);
                        successFiles.Add(Path.GetFileName(filePath));
                    }
                    catch (FileNotFoundException)
                    {
                        failedFiles.Add(Path.GetFileName(filePath));
                    }


                    // File.Delete does not throw for a missing file, so these deletes also run
                    // after a failed conversion. The log file stays in the temp folder.
                    File.Delete(tmpFile);
                    File.Delete(outFilePathPqdif);
                    currentFilesCounter++;
                    bgwPQDif.ReportProgress(currentFilesCounter, files.Length);
                }


                // Index 0 holds the successes and index 1 the failures; RunWorkerCompleted reads
                // them by these positions.
                List<List<String>> returnValue = new List<List<String>>();

                returnValue.Add(successFiles);
                returnValue.Add(failedFiles);
                e.Result = returnValue;
            }
            catch
            {
                // The exception is rethrown unchanged after finally has restored the culture and
                // the directory.
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCulture;
                Directory.SetCurrentDirectory(oldPwd);
            }
        }

        private void bgwPQDif_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                int count = e.ProgressPercentage;
                int max = (int)e.UserState;
                // Three of four files give 0.75 and the label "3/4"; the first report gives 0.
                double percentage = (double)count / (double )max;

                // Any exception here is swallowed, for example from a wait form that is already
                // closed, so progress updates never stop the export.
                try
                {
                    waitFormPQDif.SetState(percentage,
                    AppTextsCalrevel.FILE + " " + count.ToString() + "/" + max.ToString());
                }
                catch
                {
                }
            


            }
            catch
            {
            }
        }

        private void bgwPQDif_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            if (e.Error != null)
            {
                try
                {
                    // The wait form shows the error message with state -1 and closes after two
                    // seconds. Then the full exception text is shown.
                    waitFormPQDif.SetState(-1, e.Error.Message);

                    // Thread.Sleep runs on the UI thread, so this form does not respond during the
                    // pause.
                    Thread.Sleep(2000);

                    waitFormPQDif.Close();
                    

                }
                catch { }

                MessageBox.Show(e.Error.ToString());

                
                return;
            }
            else
            {
                try
                {

                    // The success path also pauses two seconds before closing the wait form.
                    Thread.Sleep(2000);

                    waitFormPQDif.Close();
                   
                }
                catch { }

                List<List<String>> returnValue = (List<List<String>>)e.Result;
                List<String> success = returnValue[0];
                List<String> failed = returnValue[1];

                Cursor.Current = Cursors.Default;
                
                String outputStr = "";

                // Failures are listed first, followed by a blank line, then the successes. With
                // a.mpq failing and b.mpq succeeding, the text is "Failed to export:", "a.mpq", an
                // empty line, "Successfully exported:", "b.mpq".
                if (failed.Count > 0)
                {
                    outputStr += "Failed to export:";

                    foreach (String str in failed)
                    {
                        outputStr += Environment.NewLine + str;
                    }
                    outputStr += Environment.NewLine + Environment.NewLine;
                }
                if (success.Count > 0)
                {
                    outputStr += "Successfully exported:";

                    foreach (String str in success)
                    {
                        outputStr += Environment.NewLine + str;
                    }

                }


                MessageBox.Show(outputStr);

            }
        }

        private void btnInterHarm_Click(object sender, EventArgs e)
        {
            ShowHarmonicsForm(interHarmForm);
        }

        private void btnPowHarmonics_Click(object sender, EventArgs e)
        {
            ShowHarmonicsForm(powHarmForm);
        }

        private void MPQViewer_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+F12 reveals button_Energy_new, and nothing in these handlers hides it
            // again.
            if (e.Shift && e.Control && e.KeyCode == Keys.F12)
            {
                this.button_Energy_new.Visible = true;
            }
        }

        private void checkBox_ShowNormLimits_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnEnergySummary_Click(object sender, EventArgs e)
        {
            // The Energy form is created once and then reused. Every click activates it and
            // refreshes it with UpdateView.
            if (this.EnergyCalcForm == null)
                this.EnergyCalcForm = new Energy();
            this.EnergyCalcForm.Show();
            this.EnergyCalcForm.Activate();
            this.EnergyCalcForm.UpdateView();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components. They are disposed only when
            // disposing is true, meaning a call from Dispose() and not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
