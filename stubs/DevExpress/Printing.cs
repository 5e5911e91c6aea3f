// Stand-in for the DevExpress suite (which this project can't obtain): printing a grid (preview over a PrintDocument) and exporting it to .xlsx or .csv.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraPrinting
{
    public enum TextExportMode { Value, Text }

    public interface IVisualBrick
    {
        string Text { get; }
    }

    public class TextBrick : IVisualBrick
    {
        public TextBrick(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class XlsExportOptions
    {
        public TextExportMode TextExportMode { get; set; }
    }

    public class XlsxExportOptions
    {
        public TextExportMode TextExportMode { get; set; }
    }

    public class ExportOptions
    {
        public XlsExportOptions Xls { get; } = new XlsExportOptions();
        public XlsxExportOptions Xlsx { get; } = new XlsxExportOptions();
    }

    public class PageHeaderArea
    {
        /// <summary>Left, centre and right texts of the page header.</summary>
        public List<string> Content { get; } = new List<string>();
        public Font Font { get; set; }
    }

    public class PageHeaderFooter
    {
        public PageHeaderArea Header { get; } = new PageHeaderArea();
    }

    /// <summary>A printed grid: column captions and widths, then the rows (a group row holds only its text).</summary>
    internal class PrintTable
    {
        public string[] Captions = new string[0];
        public int[] Widths = new int[0];
        public Font Font;
        public readonly List<PrintRow> Rows = new List<PrintRow>();
    }

    internal class PrintRow
    {
        public string GroupText;
        public string[] Texts;
        public object[] Values;
    }

    public class PrintingSystemBase : Component
    {
        public ArrayList Links { get; } = new ArrayList();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        internal PrintTable Document { get; set; }

        /// <summary>Writes the document to an .xlsx workbook; numbers stay numbers unless the text export mode is Text.</summary>
        public void ExportToXlsx(string path)
        {
            bool asText = ExportOptions.Xlsx.TextExportMode == TextExportMode.Text;
            XlsxWriter.Write(path, Cells(asText));
        }

        IEnumerable<object[]> Cells(bool asText)
        {
            PrintTable t = Document ?? new PrintTable();
            yield return t.Captions;
            foreach (PrintRow r in t.Rows)
            {
                if (r.GroupText != null)
                    yield return new object[] { r.GroupText };
                else
                    yield return r.Texts.Select((s, i) => !asText && XlsxWriter.IsNumber(r.Values[i]) ? r.Values[i] : s).ToArray();
            }
        }
    }

    public class PrintingSystem : PrintingSystemBase, ISupportInitialize
    {
        public PrintingSystem() { }
        public PrintingSystem(IContainer container) { container.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Prints a component (a GridControl): CreateDocument takes its rows, ShowPreviewDialog shows them modally.</summary>
    public class PrintableComponentLink : Component
    {
        public PrintableComponentLink(IContainer container) { container?.Add(this); }
        public IComponent Component { get; set; }
        public ImageCollection ImageCollection { get; } = new ImageCollection();
        public bool Landscape { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();
        public PrintingSystem PrintingSystem { get; set; }
        public PrintingSystemBase PrintingSystemBase { get; set; }
        PrintingSystemBase PrintSystem => PrintingSystemBase ?? PrintingSystem;

        PrintTable document;

        public void CreateDocument()
        {
            GridView view = (Component as XtraGrid.GridControl)?.MainView as GridView;
            document = view == null ? new PrintTable() : view.CreatePrintTable();
            if (PrintSystem != null)
                PrintSystem.Document = document;
        }

        /// <summary>Shows the document's pages in a modal preview window, from which they can be printed or exported.</summary>
        public void ShowPreviewDialog()
        {
            if (document == null)
                CreateDocument();
            using (TablePrintDocument doc = new TablePrintDocument(this, document))
            using (PreviewDialog dlg = new PreviewDialog(doc, PrintSystem))
                dlg.ShowDialog(Form.ActiveForm);
        }

        /// <summary>Lays the table out on pages: the page header, the column captions, then as many rows as fit.</summary>
        class TablePrintDocument : PrintDocument
        {
            readonly PrintableComponentLink link;
            readonly PrintTable table;
            readonly Size paper;
            int next;

            public TablePrintDocument(PrintableComponentLink link, PrintTable table)
            {
                this.link = link;
                this.table = table;
                paper = link.PaperKind == PaperKind.Letter ? new Size(850, 1100) : new Size(827, 1169);
                DefaultPageSettings.Landscape = link.Landscape;
                DefaultPageSettings.Margins = link.Margins;
                DefaultPageSettings.PaperSize = new PaperSize(link.PaperKind.ToString(), paper.Width, paper.Height);
                if (link.Landscape)
                    paper = new Size(paper.Height, paper.Width);
            }

            protected override void OnBeginPrint(PrintEventArgs e)
            {
                next = 0;
                base.OnBeginPrint(e);
            }

            /// <summary>Draws every page on a bitmap (1/100 inch per pixel), without a printer.</summary>
            public List<Bitmap> RenderPages()
            {
                Margins m = link.Margins;
                Rectangle margins = Rectangle.FromLTRB(m.Left, m.Top, paper.Width - m.Right, paper.Height - m.Bottom);
                List<Bitmap> pages = new List<Bitmap>();
                next = 0;
                PrintPageEventArgs e;
                do
                {
                    Bitmap bmp = new Bitmap(paper.Width, paper.Height);
                    bmp.SetResolution(100, 100);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        e = new PrintPageEventArgs(g, margins, new Rectangle(Point.Empty, paper), DefaultPageSettings);
                        OnPrintPage(e);
                    }
                    pages.Add(bmp);
                }
                while (e.HasMorePages && pages.Count < 1000);
                return pages;
            }

            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                base.OnPrintPage(e);
                Graphics g = e.Graphics;
                Rectangle m = e.MarginBounds;
                float y = m.Top;
                PageHeaderFooter phf = link.PageHeaderFooter as PageHeaderFooter;
                if (phf != null && phf.Header.Content.Any(s => !string.IsNullOrEmpty(s)))
                {
                    Font hf = phf.Header.Font ?? Control.DefaultFont;
                    StringAlignment[] align = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
                    for (int i = 0; i < Math.Min(3, phf.Header.Content.Count); i++)
                        using (StringFormat sf = new StringFormat { Alignment = align[i] })
                            g.DrawString(phf.Header.Content[i] ?? string.Empty, hf, Brushes.Black, new RectangleF(m.Left, y, m.Width, hf.GetHeight(g)), sf);
                    y += hf.GetHeight(g) + 10;
                }
                Font font = table.Font ?? Control.DefaultFont;
                float rowH = font.GetHeight(g) + 4;
                float total = Math.Max(1, table.Widths.Sum());
                float[] x = new float[table.Widths.Length + 1];
                x[0] = m.Left;
                for (int i = 0; i < table.Widths.Length; i++)
                    x[i + 1] = x[i] + table.Widths[i] * m.Width / total;
                using (Font bold = new Font(font, FontStyle.Bold))
                using (StringFormat sf = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap, LineAlignment = StringAlignment.Center })
                {
                    g.FillRectangle(Brushes.Gainsboro, m.Left, y, m.Width, rowH);
                    DrawCells(g, table.Captions, bold, x, y, rowH, sf);
                    y += rowH;
                    do
                    {
                        if (next >= table.Rows.Count)
                            break;
                        PrintRow r = table.Rows[next++];
                        if (r.GroupText != null)
                        {
                            g.FillRectangle(Brushes.WhiteSmoke, m.Left, y, m.Width, rowH);
                            g.DrawString(r.GroupText, bold, Brushes.Black, new RectangleF(m.Left + 2, y, m.Width - 4, rowH), sf);
                        }
                        else
                            DrawCells(g, r.Texts, font, x, y, rowH, sf);
                        g.DrawLine(Pens.LightGray, m.Left, y + rowH, m.Right, y + rowH);
                        y += rowH;
                    }
                    while (y + rowH <= m.Bottom);
                }
                e.HasMorePages = next < table.Rows.Count;
            }

            static void DrawCells(Graphics g, string[] texts, Font font, float[] x, float y, float h, StringFormat sf)
            {
                for (int i = 0; i < texts.Length && i + 1 < x.Length; i++)
                    g.DrawString(texts[i] ?? string.Empty, font, Brushes.Black, new RectangleF(x[i] + 2, y, x[i + 1] - x[i] - 4, h), sf);
            }
        }

        /// <summary>The print preview: one page at a time, with Print, Export (.xlsx) and page buttons.</summary>
        class PreviewDialog : Form
        {
            readonly List<Bitmap> pages;
            readonly PictureBox view = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Gray };
            readonly ToolStripLabel pageLabel = new ToolStripLabel();
            int page;

            public PreviewDialog(TablePrintDocument doc, PrintingSystemBase system)
            {
                Text = "Print preview";
                Size = new Size(900, 700);
                StartPosition = FormStartPosition.CenterParent;
                pages = doc.RenderPages();
                ToolStrip bar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
                bar.Items.Add("Print\u2026", null, delegate
                {
                    using (PrintDialog pd = new PrintDialog { Document = doc, UseEXDialog = true })
                    {
                        try
                        {
                            if (pd.ShowDialog(this) == DialogResult.OK)
                                doc.Print();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, ex.Message, Text);
                        }
                    }
                });
                bar.Items.Add("Export\u2026", null, delegate
                {
                    using (SaveFileDialog sfd = new SaveFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx" })
                    {
                        if (system != null && sfd.ShowDialog(this) == DialogResult.OK)
                            system.ExportToXlsx(sfd.FileName);
                    }
                });
                bar.Items.Add(new ToolStripSeparator());
                bar.Items.Add("\u25C0", null, delegate { ShowPage(page - 1); });
                bar.Items.Add(pageLabel);
                bar.Items.Add("\u25B6", null, delegate { ShowPage(page + 1); });
                bar.Items.Add(new ToolStripSeparator());
                bar.Items.Add("Close", null, delegate { Close(); });
                Controls.Add(view);
                Controls.Add(bar);
                ShowPage(0);
            }

            void ShowPage(int index)
            {
                page = Math.Max(0, Math.Min(pages.Count - 1, index));
                view.Image = pages[page];
                pageLabel.Text = (page + 1) + " / " + pages.Count;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    foreach (Bitmap b in pages)
                        b.Dispose();
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>Writes one worksheet of text and number cells as a minimal .xlsx package.</summary>
    internal static class XlsxWriter
    {
        const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>";
        const string Rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        const string DocRels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        internal static bool IsNumber(object v)
        {
            if (v is double || v is float)
            {
                double d = Convert.ToDouble(v);
                return !double.IsNaN(d) && !double.IsInfinity(d);
            }
            return v is int || v is long || v is short || v is byte || v is decimal;
        }

        public static void Write(string path, IEnumerable<object[]> rows)
        {
            using (FileStream fs = File.Create(path))
            using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
            {
                Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<Relationships xmlns=\"" + Rels + "\"><Relationship Id=\"rId1\" Type=\"" + DocRels + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"" + Main + "\" xmlns:r=\"" + DocRels + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + Rels + "\"><Relationship Id=\"rId1\" Type=\"" + DocRels + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                StringBuilder sb = new StringBuilder("<worksheet xmlns=\"" + Main + "\"><sheetData>");
                int r = 0;
                foreach (object[] row in rows)
                {
                    r++;
                    sb.Append("<row r=\"").Append(r).Append("\">");
                    for (int c = 0; c < row.Length; c++)
                    {
                        string cellRef = ColumnName(c) + r;
                        if (IsNumber(row[c]))
                            sb.Append("<c r=\"").Append(cellRef).Append("\"><v>").Append(Convert.ToDouble(row[c]).ToString("R", CultureInfo.InvariantCulture)).Append("</v></c>");
                        else
                            sb.Append("<c r=\"").Append(cellRef).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">")
                                .Append(SecurityElement.Escape(Convert.ToString(row[c]) ?? string.Empty)).Append("</t></is></c>");
                    }
                    sb.Append("</row>");
                }
                Entry(zip, "xl/worksheets/sheet1.xml", sb.Append("</sheetData></worksheet>").ToString());
            }
        }

        static string ColumnName(int index)
        {
            string name = string.Empty;
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        static void Entry(ZipArchive zip, string name, string xml)
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                w.Write(Head + xml);
        }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    /// <summary>Namespace imported by CalrevelGrid; no member of it is used.</summary>
    public class CompositeLink { }
}
