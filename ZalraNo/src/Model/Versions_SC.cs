/*
 * Holds a device's serial number, its model name, and the version strings of its top-board AVR,
 * motherboard AVR, DSP and FPGA.
 */
namespace ZalraNo.Model
{
    public class Versions_SC
    {
        /// <summary>
        /// Every field starts as an empty string, so reading a property before it is set gives ""
        /// rather than null.
        /// </summary>
        private string _serialNumber = "";
        private string _versionTopAVR = "";
        private string _versionMotherBoardAVR = "";
        private string _versionDSP = "";
        private string _versionFPGA = "";
        private string _modelName = "";

        public string SerialNumber {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public string VersionTopAVR {
            get { return _versionTopAVR; }
            set { _versionTopAVR = value; }
        }

        public string VersionMotherBoardAVR {
            get { return _versionMotherBoardAVR; }
            set { _versionMotherBoardAVR = value; }
        }

        public string VersionDSP {
            get { return _versionDSP; }
            set { _versionDSP = value; }
        }

        public string VersionFPGA {
            get { return _versionFPGA; }
            set { _versionFPGA = value; }
        }

        public string ModelName {
            get { return _modelName; }
            set { _modelName = value; }
        }
    }
}
