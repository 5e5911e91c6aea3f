using System.Windows.Forms;

namespace TeldaVo.Utils
{
    /// <summary>
    /// Sets control values from any thread, through the control's own thread when needed.
    /// </summary>
    internal static class InvokeHelper
    {
        public static void SetEnabledValue(Control control, bool enabled)
        {
            if (control.InvokeRequired)
                control.Invoke(new MethodInvoker(delegate { control.Enabled = enabled; }));
            else
                control.Enabled = enabled;
        }

        public static void SetText(Control control, string text)
        {
            if (control.InvokeRequired)
                control.Invoke(new MethodInvoker(delegate { control.Text = text; }));
            else
                control.Text = text;
        }
    }
}
