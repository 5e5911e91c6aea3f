/*
 * Describes one parameter by its name and by whether its values are integer or floating-point.
 */
namespace ZalraNo.Model
{
    public class MactorParameter
    {
        public enum MactorUnit
        {
            INT, FLOAT
        }

        private MactorUnit unit;
        private string name;

        public MactorUnit Unit {
            get { return unit; }
            set { unit = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns the name unchanged.
        /// </summary>
        public string DisplayParam {
            get {
                return name;
            }
        }
    }
}
