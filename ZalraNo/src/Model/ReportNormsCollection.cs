using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace ZalraNo.Model
{
    /// <summary>
    /// This collection holds report norm parameters. Report norm name serves as Dictionary's key.
    /// </summary>
    [Serializable]
    public class ReportNormsCollection : Dictionary<string, ParameterCollection >
    {
        public ReportNormsCollection()
        {
        }

        protected ReportNormsCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Load report norm XML files from given directory
        /// </summary>
        /// <param name="dirPath">Directory path to look for report norm files</param>
        public void LoadFromDirectory(string dirPath)
        {
            // Checked before the try, so a missing directory raises its own message rather than
            // being wrapped as a load failure.
            if (!Directory.Exists(dirPath))
                throw new CalrevelGeneralException("Report norm directory " + dirPath + " doesn't exist");
            try
            {
                // Every file in the directory is parsed, whatever its extension. Add throws on a
                // duplicate ReportNormName, which aborts the load and leaves the norms read so far
                // in the collection.
                foreach (string fPath in Directory.GetFiles(dirPath))
                {
                    using (Stream fs = new FileStream(fPath, FileMode.Open, FileAccess.Read))
                    {
                        var paraCollection = Parser.ParseParameters(fs);
                        Add(paraCollection.ReportNormName, paraCollection);
                    }
                }
            }
            catch(Exception e)
            {
                // Any parse or I/O error is wrapped, and the inner exception keeps the cause.
                throw new CalrevelGeneralException("Loading report norms failed.", e);
            }
        }
    }
}
