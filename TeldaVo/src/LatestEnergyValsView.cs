/*
 * An internal class with an empty constructor and no state.
 */
using System.Windows.Forms;

namespace TeldaVo
{
	internal class LatestEnergyValsView
	{
		public LatestEnergyValsView()
		{
		}
	}
}
