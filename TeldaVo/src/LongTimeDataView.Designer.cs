namespace TeldaVo
{
    partial class LongTimeDataView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvChannels = new System.Windows.Forms.DataGridView();
            this.columnChannelName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnMinExclFlags = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnMaxExclFlags = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnMinInclFlags = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnMaxInclFlags = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToResizeRows = false;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.dgvChannels.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvChannels.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnChannelName,
            this.columnMinExclFlags,
            this.columnMaxExclFlags,
            this.columnMinInclFlags,
            this.columnMaxInclFlags});
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.Location = new System.Drawing.Point(10, 15);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.dgvChannels.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvChannels.Size = new System.Drawing.Size(368, 214);
            this.dgvChannels.TabIndex = 4;
            // 
            // columnChannelName
            // 
            this.columnChannelName.HeaderText = "Channel";
            this.columnChannelName.Name = "columnChannelName";
            this.columnChannelName.ReadOnly = true;
            // 
            // columnMinExclFlags
            // 
            this.columnMinExclFlags.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnMinExclFlags.HeaderText = "columnMinExclFlags";
            this.columnMinExclFlags.Name = "columnMinExclFlags";
            this.columnMinExclFlags.ReadOnly = true;
            // 
            // columnMaxExclFlags
            // 
            this.columnMaxExclFlags.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnMaxExclFlags.HeaderText = "columnMaxExclFlags";
            this.columnMaxExclFlags.Name = "columnMaxExclFlags";
            this.columnMaxExclFlags.ReadOnly = true;
            // 
            // columnMinInclFlags
            // 
            this.columnMinInclFlags.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnMinInclFlags.HeaderText = "columnMinInclFlags";
            this.columnMinInclFlags.Name = "columnMinInclFlags";
            this.columnMinInclFlags.ReadOnly = true;
            this.columnMinInclFlags.Visible = false;
            // 
            // columnMaxInclFlags
            // 
            this.columnMaxInclFlags.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnMaxInclFlags.HeaderText = "Column1";
            this.columnMaxInclFlags.Name = "columnMaxInclFlags";
            this.columnMaxInclFlags.ReadOnly = true;
            this.columnMaxInclFlags.Visible = false;
            // 
            // LongTimeDataView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 239);
            this.Controls.Add(this.dgvChannels);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "LongTimeDataView";
            this.Padding = new System.Windows.Forms.Padding(10, 15, 10, 10);
            this.Text = "LongTimeDataView";
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvChannels;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnChannelName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnMinExclFlags;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnMaxExclFlags;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnMinInclFlags;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnMaxInclFlags;
        private ZalraNo.Model.Event.LongTimeData ltd;
    }
}
