// Stand-in for the axis-settings form of the maker's modified ZedGraph build, which can't be
// obtained: edits the Y and Y2 ranges of one pane, or gives them back to the automatic scale.
// Written from the viewer's use, over ZedGraph 5.2.1.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph
{
    public class AxisSettings : Form
    {
        public CheckBox checkBox_AutoScale = new CheckBox();
        public TextBox textBox_Y1min = new TextBox();
        public TextBox textBox_Y1max = new TextBox();
        public TextBox textBox_Y2min = new TextBox();
        public TextBox textBox_Y2max = new TextBox();

        private readonly ZedGraphControl control;
        private readonly int paneIndex;

        public AxisSettings(ZedGraphControl control, int paneIndex)
        {
            this.control = control;
            this.paneIndex = paneIndex;
            Text = "Axis settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 180);

            checkBox_AutoScale.Text = "Auto scale";
            checkBox_AutoScale.Checked = true;
            checkBox_AutoScale.Location = new Point(10, 10);
            checkBox_AutoScale.CheckedChanged += delegate { EnableBoxes(); };
            Controls.Add(checkBox_AutoScale);
            string[] names = { "Y1 min", "Y1 max", "Y2 min", "Y2 max" };
            TextBox[] boxes = { textBox_Y1min, textBox_Y1max, textBox_Y2min, textBox_Y2max };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new System.Windows.Forms.Label { Text = names[i], Location = new Point(10, 43 + 25 * i), AutoSize = true });
                boxes[i].SetBounds(80, 40 + 25 * i, 130, 20);
                Controls.Add(boxes[i]);
            }
            Button ok = new Button { Text = "OK", Location = new Point(54, 145), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Location = new Point(135, 145), DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Apply(); };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            EnableBoxes();
        }

        private void EnableBoxes()
        {
            foreach (TextBox box in new[] { textBox_Y1min, textBox_Y1max, textBox_Y2min, textBox_Y2max })
                box.Enabled = !checkBox_AutoScale.Checked;
        }

        /// <summary>Shows the pane's current Y and Y2 ranges.</summary>
        internal void ShowAxes(GraphPane pane)
        {
            textBox_Y1min.Text = pane.YAxis.Scale.Min.ToString();
            textBox_Y1max.Text = pane.YAxis.Scale.Max.ToString();
            textBox_Y2min.Text = pane.Y2Axis.Scale.Min.ToString();
            textBox_Y2max.Text = pane.Y2Axis.Scale.Max.ToString();
        }

        /// <summary>Sets the typed ranges on the pane, or the automatic scale; a box that doesn't parse is left out.</summary>
        private void Apply()
        {
            if (paneIndex >= control.MasterPane.PaneList.Count)
                return;
            GraphPane pane = control.MasterPane.PaneList[paneIndex];
            Scale[] scales = { pane.YAxis.Scale, pane.Y2Axis.Scale };
            TextBox[,] boxes = { { textBox_Y1min, textBox_Y1max }, { textBox_Y2min, textBox_Y2max } };
            for (int i = 0; i < scales.Length; i++)
            {
                double min, max;
                scales[i].MinAuto = scales[i].MaxAuto = checkBox_AutoScale.Checked;
                if (!checkBox_AutoScale.Checked && double.TryParse(boxes[i, 0].Text, out min))
                    scales[i].Min = min;
                if (!checkBox_AutoScale.Checked && double.TryParse(boxes[i, 1].Text, out max))
                    scales[i].Max = max;
            }
            control.AxisChange();
            control.Invalidate();
        }
    }
}
