/*
 * Declares a class with no members beyond an empty constructor.
 */
using ZalraNo.Utils;

namespace ZalraNo.Connection
{
    public class SC_Controller
    {
        public SC_Controller()
        {
        }
    }
}
