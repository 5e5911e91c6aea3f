/*
 * Lets the user edit the comment attached to one chart as two single-line text boxes. The
 * constructor loads the existing comment through AnalyzeControler.GetComment and splits it at its
 * first newline into the two boxes. The OK button joins the trimmed lines back together. It stores
 * the result in AnalyzeControler.Mpq, under EventComments for event charts or under
 * LongTimeDataComments otherwise, replacing any earlier entry, and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TeldaVo.Model;
using ZalraNo;

namespace TeldaVo
{
    public class GraphComment : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox textBox1;
        private Button button1;
        private TextBox textBox2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(16, 30);
            this.textBox1.MaxLength = 47;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(218, 20);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(159, 75);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(16, 49);
            this.textBox2.MaxLength = 47;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(218, 20);
            this.textBox2.TabIndex = 2;
            // 
            // GraphComment
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(256, 106);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GraphComment";
            this.Text = "GraphComment";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private TeldaVo.Model.ChartModel chartModel;
        /// <summary>
        /// Returns the chart model that was passed to the constructor, which is the chart whose
        /// comment this dialog writes.
        /// </summary>
        public TeldaVo.Model.ChartModel ChartModelCommented
        {
            get { return chartModel; }
        }
        public GraphComment(TeldaVo.Model.ChartModel cm)
        {
            chartModel = cm;
            string comment = AnalyzeControler.GetComment(cm);

            InitializeComponent();

            label1.Text = AppTextsCalrevel.COMMENT;
            button1.Text = AppTextsCalrevel.OK;
            this.Text = AppTextsCalrevel.ADD_EDIT_COMMENT;

            // A count of 2 splits only at the first newline, so for "a", newline, "b", newline,
            // "c", the second box gets "b", newline, "c". An empty comment yields no parts, so
            // both boxes stay blank.
            string[] parts = comment.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 0)
                textBox1.Text = parts[0];
            if(parts.Length > 1)
                textBox2.Text = parts[1];
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string commentWritten = textBox1.Text.Trim();
            // The second line is appended only when it isn't blank, so a one-line comment is saved
            // with no trailing newline.
            if (textBox2.Text.Trim().Length > 0)
                commentWritten += Environment.NewLine + textBox2.Text.Trim();


            if (chartModel.Type == ChartModel.ChartType.EVENT)
            {
                // Dictionary.Add throws on an existing key, so any old comment is removed first;
                // together the two calls act as an overwrite.
                if (AnalyzeControler.Mpq.EventComments.ContainsKey(chartModel.ChartedEvent.EventId))
                    AnalyzeControler.Mpq.EventComments.Remove(chartModel.ChartedEvent.EventId);
                AnalyzeControler.Mpq.EventComments.Add(chartModel.ChartedEvent.EventId, commentWritten);
            }
            else
            {
                // Charts that are not events are keyed by the tag derived from their chart type,
                // so all charts sharing a tag share one comment.
                string tag = AnalyzeControler.GetTagFromChartType(chartModel);
                if (AnalyzeControler.Mpq.LongTimeDataComments.ContainsKey(tag))
                    AnalyzeControler.Mpq.LongTimeDataComments.Remove(tag);
                AnalyzeControler.Mpq.LongTimeDataComments.Add(tag, commentWritten);
            }
            this.Close();
            base.Dispose();
        }
    }
}
