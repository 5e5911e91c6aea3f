using System;
using System.IO;
using System.Windows.Forms;
using TeldaVo;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.Viewer
{
    /// <summary>
    /// Starts the viewer the way Program.Main does, on data/ZalraNo/sample.mpq (made by the ZalraNo tests' script).
    /// </summary>
    public static class ViewerHarness
    {
        public static readonly string SamplePath = Path.Combine(Path.GetDirectoryName(typeof(ViewerHarness).Assembly.Location), "data", "ZalraNo", "sample.mpq");

        public static MPQ ParseSample()
        {
            return MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(SamplePath)));
        }

        /// <summary>As Program.Main: the skin first, then the main form on the file, shown and loaded.</summary>
        public static MPQViewer Start(string path, bool independentApp = true)
        {
            AnalyzeControler.SetSkin(false);
            MPQViewer viewer = new MPQViewer(path, false, independentApp);
            viewer.Show();
            for (int i = 0; i < 50 && AnalyzeControler.Mpq == null; i++)
                Application.DoEvents();
            Application.DoEvents();
            return viewer;
        }

        public static T Find<T>(Control c, Func<T, bool> match) where T : Control
        {
            T t = c as T;
            if (t != null && match(t))
                return t;
            foreach (Control child in c.Controls)
            {
                T found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
