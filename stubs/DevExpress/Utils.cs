// Stand-in for the DevExpress suite (which this project can't obtain): shared utility, drawing, data and skin types, written from this project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum Locations { Default, Left, Top, Right, Bottom }

    /// <summary>Thrown by an event handler to cancel the control's own handling of that event.</summary>
    public class HideException : Exception { }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
        public bool Handled { get; set; }
    }

    public class LayoutAllowEventArgs : EventArgs { }

    public class AppearanceDefault
    {
        public static readonly AppearanceDefault Empty = new AppearanceDefault();
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public Image Image { get; set; }
        public AppearanceOptions Options { get; private set; } = new AppearanceOptions();
        public TextOptions TextOptions { get; private set; } = new TextOptions();

        public void Assign(AppearanceDefault source)
        {
            BackColor = source.BackColor;
            ForeColor = source.ForeColor;
            Font = null;
        }

        public Brush GetBackBrush(GraphicsCache cache) { return cache.GetSolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor); }

        internal AppearanceObject Clone()
        {
            AppearanceObject a = (AppearanceObject)MemberwiseClone();
            a.Options = new AppearanceOptions { UseImage = Options.UseImage, UseTextOptions = Options.UseTextOptions };
            a.TextOptions = new TextOptions { HAlignment = TextOptions.HAlignment };
            return a;
        }
    }

    /// <summary>Formats a value for display: FormatString inside "{0:...}" through the Format provider.</summary>
    public class FormatInfo
    {
        public IFormatProvider Format { get; set; }
        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }
        internal bool IsEmpty => FormatType == FormatType.None && Format == null;

        internal static string FormatValue(FormatInfo info, object value)
        {
            if (value == null || value is DBNull || value is Image)
                return string.Empty;
            if (info == null || info.IsEmpty)
                return Convert.ToString(value);
            string pattern = string.IsNullOrEmpty(info.FormatString) ? "{0}" : "{0:" + info.FormatString + "}";
            try
            {
                return string.Format(info.Format, pattern, value);
            }
            catch (FormatException)
            {
                return Convert.ToString(value);
            }
        }
    }

    /// <summary>Holds the images of a print link; a null stream (no stored images) is allowed.</summary>
    public class ImageCollectionStreamer { }

    public class ImageCollection
    {
        public ImageCollectionStreamer ImageStream { get; set; }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    public class GraphicsCache : IDisposable
    {
        readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        public GraphicsCache(Graphics g) { Graphics = g; }
        public Graphics Graphics { get; private set; }

        public Brush GetSolidBrush(Color color)
        {
            SolidBrush b;
            if (!brushes.TryGetValue(color, out b))
                brushes[color] = b = new SolidBrush(color);
            return b;
        }

        public void Dispose()
        {
            foreach (SolidBrush b in brushes.Values)
                b.Dispose();
            brushes.Clear();
        }
    }

    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
        public DevExpress.Utils.Paint.XPaint Paint { get; } = DevExpress.Utils.Paint.XPaint.Default;
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics => Cache == null ? null : Cache.Graphics;
    }

    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectInfoArgs elementInfo) { ElementInfo = elementInfo; }
        public ObjectInfoArgs ElementInfo { get; set; }
        public bool Visible { get; set; }
    }

    public class DrawElementInfoCollection : List<DrawElementInfo> { }

    /// <summary>The sort arrow inside a column header.</summary>
    public class SortedShapeObjectInfoArgs : ObjectInfoArgs
    {
        public Data.ColumnSortOrder SortOrder { get; set; }
    }

    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public Font Font { get; set; }
        public DrawElementInfoCollection InnerElements { get; } = new DrawElementInfoCollection();
    }

    public class ObjectPainter
    {
        public virtual void CalcObjectBounds(ObjectInfoArgs e) { }
        public virtual void DrawObject(ObjectInfoArgs e) { }
    }

    /// <summary>Draws a column header: raised background, caption, and the visible inner elements (sort arrow).</summary>
    public class HeaderObjectPainter : ObjectPainter
    {
        const int GlyphWidth = 14;

        public override void CalcObjectBounds(ObjectInfoArgs e)
        {
            HeaderObjectInfoArgs h = (HeaderObjectInfoArgs)e;
            Rectangle r = Rectangle.Inflate(h.Bounds, -3, -1);
            foreach (DrawElementInfo el in h.InnerElements)
            {
                if (!el.Visible)
                    continue;
                el.ElementInfo.Bounds = new Rectangle(r.Right - GlyphWidth, r.Top, GlyphWidth, r.Height);
                r.Width -= GlyphWidth;
            }
            h.CaptionRect = r;
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            HeaderObjectInfoArgs h = (HeaderObjectInfoArgs)e;
            Graphics g = h.Graphics;
            if (h.CaptionRect.IsEmpty)
                CalcObjectBounds(h);
            bool selected = (h.State & (ObjectState.Pressed | ObjectState.Selected)) != 0;
            using (Brush b = new SolidBrush(selected ? SystemColors.ControlLight : SystemColors.Control))
                g.FillRectangle(b, h.Bounds);
            ControlPaint.DrawBorder3D(g, h.Bounds, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
            TextRenderer.DrawText(g, h.Caption ?? string.Empty, h.Font ?? Control.DefaultFont, h.CaptionRect, SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            foreach (DrawElementInfo el in h.InnerElements)
            {
                SortedShapeObjectInfoArgs s = el.ElementInfo as SortedShapeObjectInfoArgs;
                if (!el.Visible || s == null || s.SortOrder == Data.ColumnSortOrder.None)
                    continue;
                Rectangle r = s.Bounds;
                int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
                Point[] arrow = s.SortOrder == Data.ColumnSortOrder.Ascending
                    ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                    : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
                g.FillPolygon(s.State == ObjectState.Disabled ? SystemBrushes.GrayText : SystemBrushes.ControlDarkDark, arrow);
            }
        }
    }
}

namespace DevExpress.Utils.Paint
{
    public class XPaint
    {
        internal static readonly XPaint Default = new XPaint();
        public void FillRectangle(System.Drawing.Graphics g, Brush brush, Rectangle r) { g.FillRectangle(brush, r); }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Namespace imported by the energy window; no member of it is used.</summary>
    public class DXPopupMenu { }
}

namespace DevExpress.Utils.Localization.Internal
{
    /// <summary>Namespace imported by the chart helper; no member of it is used.</summary>
    public class XtraLocalizer { }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public class SelectionChangedEventArgs : EventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        static readonly UserLookAndFeel defaultLookAndFeel = new UserLookAndFeel();
        /// <summary>
        /// Setting SkinName on this object only stores the string; in DevExpress, setting it on the
        /// default look and feel reskins every control that follows the default.
        /// </summary>
        public static UserLookAndFeel Default => defaultLookAndFeel;

        /// <summary>The skin the program asked for; kept so the rest of the program can read it back.</summary>
        public string SkinName { get; set; }
    }
}

namespace DevExpress.Skins
{
    /// <summary>Takes the skin calls; skins are not drawn by this stand-in.</summary>
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        /// <summary>
        /// Empty here, so calling it changes nothing; in DevExpress this call turns on skinned
        /// title bars and borders for its forms.
        /// </summary>
        public static void EnableFormSkins() { }
        /// <summary>
        /// The assembly is ignored here; DevExpress registers the skins that the given assembly
        /// contains, so that they can be chosen by name.
        /// </summary>
        public void RegisterAssembly(Assembly assembly) { }
    }
}
