/*
 * Adds images to the panel, each in its own PictureBox that is sized to fit the panel's current
 * size while keeping the image's width-to-height ratio, then docked to the chosen side. Each
 * AddImage call reads the panel size at that moment and adds another control, so earlier images
 * stay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraNo.Utils
{
    public partial class PicturePanel : Panel
    {

        public enum PicturePanelAlign { 
            LEFT,
            RIGHT,
            TOP,
            BOTTOM,
        };

        /// <summary>
        /// Width-to-height ratios that are recomputed on every AddImage call and used only within
        /// that call.
        /// </summary>
        double panelRatio;
        double imageRatio;

        public PicturePanel()
        {
            InitializeComponent();
        }

        public void AddImage(Image image, PicturePanelAlign align)
        {
            panelRatio = (double)this.Width / this.Height;
            imageRatio = (double)image.Width / image.Height;
            PictureBox pb = new PictureBox();
            pb.Image = image;
            pb.SizeMode = PictureBoxSizeMode.Zoom;
            // A relatively narrower image fills the height. For example, a 400x200 panel (ratio 2)
            // and a 100x100 image (ratio 1) give a 200x200 box; otherwise the image fills the
            // width.
            if (imageRatio < panelRatio)
            {
                pb.Width = (int)Math.Floor(this.Height * imageRatio);
                pb.Height = this.Height;
            }
            else
            {
                pb.Height = (int)Math.Floor(((double)image.Height / image.Width) * this.Width);
                pb.Width = this.Width;
            }

            // Any other enum value leaves Dock at its default.
            switch (align)
            {
                case PicturePanelAlign.LEFT:
                    pb.Dock = DockStyle.Left;
                    break;
                case PicturePanelAlign.RIGHT:
                    pb.Dock = DockStyle.Right;
                    break;
                case PicturePanelAlign.TOP:
                    pb.Dock = DockStyle.Top;
                    break;
                case PicturePanelAlign.BOTTOM:
                    pb.Dock = DockStyle.Bottom;
                    break;
            }

            this.Controls.Add(pb);
            this.Refresh();
        }
    }
}
