/*
 * Holds a selection of event channels as three string lists, plus a flag for whether subtypes are
 * used.
 */
using System.Collections.Generic;

namespace ZalraNo.Model.Event
{
    public class ChannelSelection
    {
        /// <summary>
        /// Subtypes are used unless this is turned off.
        /// </summary>
        private bool useSubtypes = true;

        private List<string> mainChannels = new List<string>();
        private List<string> subTypes = new List<string>();
        private List<string> extraChannels = new List<string>();

        /// <summary>
        /// Looks only at MainChannels and ExtraChannels, so entries in SubTypes alone still leave
        /// the selection Empty.
        /// </summary>
        public bool Empty {
            get {
                if (MainChannels.Count == 0 && ExtraChannels.Count == 0)
                    return true;
                return false;
            }
        }
        public bool UseSubtypes {
            get { return useSubtypes; }
            set { useSubtypes = value; }
        }

        public List<string> MainChannels {
            get { return mainChannels; }
            set { mainChannels = value; }
        }

        public List<string> SubTypes {
            get { return subTypes; }
            set { subTypes = value; }
        }

        public List<string> ExtraChannels {
            get { return extraChannels; }
            set { extraChannels = value; }
        }
    }
}
