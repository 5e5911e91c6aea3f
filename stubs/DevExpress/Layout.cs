// Stand-in for the DevExpress suite (which this project can't obtain): a layout control that places its items' controls and draws their captions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) : this() { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class LayoutAppearance
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutOptionsView
    {
        public bool UseDefaultDragAndDropRendering { get; set; }
    }

    /// <summary>An item at Location/Size inside its group; the layout control scales these to its own size.</summary>
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public bool AllowHotTrack { get; set; }
        public LayoutAppearance AppearanceItemCaption { get; } = new LayoutAppearance();
        public Point Location { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public string Name { get; set; }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(2, 2, 2, 2);
        public Size Size { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public string Text { get; set; } = string.Empty;
        public Locations TextLocation { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool TextVisible { get; set; } = true;

        /// <summary>Where the caption was last placed (empty: no caption).</summary>
        internal Rectangle CaptionBounds;
        internal virtual void Arrange(Rectangle bounds, Font font) { CaptionBounds = Rectangle.Empty; }

        internal virtual void Paint(Graphics g, Font font)
        {
            if (CaptionBounds.IsEmpty || string.IsNullOrEmpty(Text))
                return;
            TextFormatFlags align = AppearanceItemCaption.TextOptions.HAlignment == HorzAlignment.Far ? TextFormatFlags.Right
                : AppearanceItemCaption.TextOptions.HAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            TextRenderer.DrawText(g, Text, font, CaptionBounds, SystemColors.ControlText, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        internal override void Arrange(Rectangle bounds, Font font)
        {
            Rectangle r = Rectangle.FromLTRB(bounds.Left + Padding.Left, bounds.Top + Padding.Top, bounds.Right - Padding.Right, bounds.Bottom - Padding.Bottom);
            CaptionBounds = Rectangle.Empty;
            if (TextVisible)
            {
                Size ts = TextSize.IsEmpty ? TextRenderer.MeasureText(Text ?? string.Empty, font) : TextSize;
                if (TextLocation == Locations.Top)
                {
                    CaptionBounds = new Rectangle(r.Left, r.Top, r.Width, ts.Height);
                    r = Rectangle.FromLTRB(r.Left, r.Top + ts.Height + TextToControlDistance, r.Right, r.Bottom);
                }
                else
                {
                    CaptionBounds = new Rectangle(r.Left, r.Top, ts.Width, r.Height);
                    r = Rectangle.FromLTRB(r.Left + ts.Width + TextToControlDistance, r.Top, r.Right, r.Bottom);
                }
            }
            if (Control != null)
                Control.Bounds = new Rectangle(r.Location, new Size(Math.Max(0, r.Width), Math.Max(0, r.Height)));
        }
    }

    /// <summary>A group of items; with borders it draws a frame with its Text as caption.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        Rectangle frame;

        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;

        System.Windows.Forms.Padding Inset
        {
            get
            {
                if (GroupBordersVisible)
                    return new System.Windows.Forms.Padding(12, TextVisible ? 31 : 12, 12, 12);
                return EnableIndentsWithoutBorders == DefaultBoolean.True ? new System.Windows.Forms.Padding(10) : System.Windows.Forms.Padding.Empty;
            }
        }

        /// <summary>Places the items: their design rectangles, scaled from the designed content size to the given one.</summary>
        internal override void Arrange(Rectangle bounds, Font font)
        {
            System.Windows.Forms.Padding i = Inset;
            frame = GroupBordersVisible ? Rectangle.Inflate(bounds, -3, -3) : Rectangle.Empty;
            CaptionBounds = GroupBordersVisible && TextVisible ? new Rectangle(frame.Left + 6, frame.Top, frame.Width - 12, 22) : Rectangle.Empty;
            Rectangle content = Rectangle.FromLTRB(bounds.Left + i.Left, bounds.Top + i.Top, bounds.Right - i.Right, bounds.Bottom - i.Bottom);
            int designW = Size.Width - i.Horizontal, designH = Size.Height - i.Vertical;
            double sx = designW > 0 ? (double)content.Width / designW : 1, sy = designH > 0 ? (double)content.Height / designH : 1;
            foreach (BaseLayoutItem item in Items)
            {
                int l = content.Left + (int)Math.Round(item.Location.X * sx), t = content.Top + (int)Math.Round(item.Location.Y * sy);
                int r = content.Left + (int)Math.Round((item.Location.X + item.Size.Width) * sx), b = content.Top + (int)Math.Round((item.Location.Y + item.Size.Height) * sy);
                item.Arrange(Rectangle.FromLTRB(l, t, r, b), font);
            }
        }

        internal override void Paint(Graphics g, Font font)
        {
            if (!frame.IsEmpty)
            {
                g.DrawRectangle(SystemPens.ControlDark, frame);
                if (!CaptionBounds.IsEmpty)
                    using (Font bold = new Font(font, FontStyle.Bold))
                        TextRenderer.DrawText(g, Text ?? string.Empty, bold, CaptionBounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            foreach (BaseLayoutItem item in Items)
                item.Paint(g, font);
        }
    }

    /// <summary>Hosts controls and places each one in its item of Root, scaled from Root's designed size to the control's size.</summary>
    public class LayoutControl : Control, ISupportInitialize, IStyleController
    {
        LayoutControlGroup root;

        public LayoutControl()
        {
            OptionsCustomizationForm = new OptionsCustomizationForm();
            OptionsView = new LayoutOptionsView();
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public OptionsCustomizationForm OptionsCustomizationForm { get; private set; }
        public LayoutOptionsView OptionsView { get; private set; }

        public LayoutControlGroup Root
        {
            get { return root; }
            set
            {
                root = value;
                ArrangeItems();
            }
        }

        /// <summary>Places the items now, also while layout is suspended (the designer code resumes it without a layout pass).</summary>
        void ArrangeItems()
        {
            if (root == null)
                return;
            root.Arrange(ClientRectangle, Font);
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ArrangeItems();
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            ArrangeItems();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            root?.Paint(e.Graphics, Font);
        }

        public void BeginInit() { }
        public void EndInit() { ArrangeItems(); }
    }
}
