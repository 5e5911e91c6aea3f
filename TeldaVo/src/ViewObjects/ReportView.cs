/*
 * Declares a report view object that has only an empty parameterless constructor.
 */
namespace TeldaVo.ViewObjects
{
    public class ReportView
    {
        public ReportView()
        {
        }
    }
}
