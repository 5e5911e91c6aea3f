using System;
using System.Configuration;
using System.IO;
using System.Linq;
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
            // The viewer keeps its tagged controls in one static table (one main window a process): each start begins it afresh.
            ((System.Collections.Hashtable)typeof(MPQViewer).Assembly.GetType("TeldaVo.AnalyzeFormHelper").GetProperty("KeyControlHash").GetValue(null, null)).Clear();
            AnalyzeControler.Mpq = null;
            MPQViewer viewer = new MPQViewer(path, false, independentApp);
            viewer.Show();
            for (int i = 0; i < 50 && AnalyzeControler.Mpq == null; i++)
                Application.DoEvents();
            Application.DoEvents();
            return viewer;
        }

        /// <summary>Runs an action that shows a modal window: from Application.Idle that window is handed to look, then closed.
        /// Returns what look returned, or the default when no modal window came.</summary>
        public static T WhileModal<T>(Action action, Func<Form, T> look)
        {
            T seen = default(T);
            bool done = false;
            EventHandler idle = delegate
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !f.InvokeRequired);
                if (modal != null && !done)
                {
                    done = true;
                    seen = look(modal);
                    modal.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= idle;
            }
            return seen;
        }

        /// <summary>The viewer's user settings (internal class TeldaVo.Properties.Settings).</summary>
        public static ApplicationSettingsBase Settings()
        {
            return (ApplicationSettingsBase)typeof(MPQViewer).Assembly.GetType("TeldaVo.Properties.Settings").GetProperty("Default").GetValue(null, null);
        }

        public static T Named<T>(Control c, string name) where T : Control
        {
            return Find<T>(c, x => x.Name == name);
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
