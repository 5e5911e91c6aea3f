using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalraNo.Utils
{
    /// <summary>
    /// Draws a one-pixel border in BorderColor over a control's window after it has painted
    /// (WM_PAINT or WM_NCPAINT).
    /// </summary>
    public class BorderDrawer
    {
        private const int WM_NCPAINT = 0x85;
        private const int WM_PAINT = 0xF;

        private Color borderColor = Color.Black;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        public void DrawBorder(ref Message m, int width, int height)
        {
            if (m.Msg != WM_NCPAINT && m.Msg != WM_PAINT)
                return;
            try
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                if (hdc == IntPtr.Zero)
                    return;
                try
                {
                    using (Graphics g = Graphics.FromHdc(hdc))
                    using (Pen pen = new Pen(borderColor))
                        g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                }
                finally
                {
                    ReleaseDC(m.HWnd, hdc);
                }
            }
            catch (Exception)
            {
                // No window DC (e.g. under Mono without user32): the default border stays.
            }
        }
    }
}
