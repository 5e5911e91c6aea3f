/*
 * A TextBox that hands each processed window message, with its current size, to a BorderDrawer
 * after normal handling, with a settable border colour.
 */
using System.Drawing;
using System.Windows.Forms;


namespace ZalraNo.Utils
{
    public class BorderSettableTextBox : TextBox
    {
        private BorderDrawer borderDrawer = new BorderDrawer();


        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            this.borderDrawer.DrawBorder(ref m, this.Width, this.Height);
        }

        public Color BorderColor
        {
            get
            {
                return borderDrawer.BorderColor;
            }
            set
            {
                borderDrawer.BorderColor = value;
                // Forces a repaint so the new colour shows at once.
                this.Invalidate();
            }
        }

    }
}
