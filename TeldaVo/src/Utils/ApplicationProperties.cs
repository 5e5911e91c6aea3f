/*
 * Reads settings from the application's appSettings and keeps a second, editable set in
 * dynamicProperties.xml beside the executable. That set is loaded into a static Hashtable on the
 * first GetDynamicProperty call and written back by saveDynamicProperties. SetDynamicProperty
 * changes only the loaded table, so a change needs a prior load and a later save to reach the
 * file. A separate comparer orders controls by their Tag values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace TeldaVo.Utils
{
    public class ControlTagComparer : IComparer
    {
        public ControlTagComparer()
        {
        }

        /// <summary>
        /// Casts both arguments to Control and compares their Tag values with the invariant
        /// culture; the tags need to implement IComparable, and a null Tag sorts first.
        /// </summary>
        public int Compare(Object control1, Object control2)
        {
            int ret = 0;
            Comparer c = Comparer.DefaultInvariant;
            ret = c.Compare(((Control) control1).Tag, ((Control) control2).Tag);

            return ret;
        }
    }

    public class ApplicationProperties
    {
        private static Hashtable dynamicProperties;

        public static String GetProperty(String key)
        {
            String ret = "";

            ret = System.Configuration.ConfigurationSettings.AppSettings.Get(key);
            return ret;
        }

        /// <summary>
        /// Returns null for a key that is absent from the file.
        /// </summary>
        public static String GetDynamicProperty(String key)
        {
            if (dynamicProperties == null)
            {
                loadDynamicProperties();
            }
            return (String) dynamicProperties[key];
        }

        /// <summary>
        /// Replaces an entry by removing it and then adding it; before the first load the call does
        /// nothing.
        /// </summary>
        public static void SetDynamicProperty(String key, String val)
        {
            if (dynamicProperties != null)
            {
                dynamicProperties.Remove(key);
                dynamicProperties.Add(key, val);
            }
        }

        /// <summary>
        /// Each element other than the root becomes a key holding its text; a repeated element name
        /// makes Hashtable.Add throw, and the error ends up wrapped as "Unable to load dynamic
        /// properties".
        /// </summary>
        public static void loadDynamicProperties()
        {
            XmlTextReader xmlReader = null;
            String fileName = Application.StartupPath + "\\dynamicProperties.xml";
            dynamicProperties = new Hashtable();
            try
            {
                xmlReader = new XmlTextReader(fileName);
                xmlReader.XmlResolver = null;
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element &&
                        !(xmlReader.Name.Equals("dynamicProperties")))
                    {
                        dynamicProperties.Add
                            (xmlReader.Name, xmlReader.ReadString());
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Unable to load dynamic properties", e);
            }
            finally
            {
                xmlReader.Close();
            }
        }

        /// <summary>
        /// Overwrites the file; entries come out in Hashtable order, not in the order they were
        /// read.
        /// </summary>
        public static void saveDynamicProperties()
        {
            String fileName = Application.StartupPath + "\\dynamicProperties.xml";
            XmlTextWriter xmlWriter = new XmlTextWriter(fileName, null);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("dynamicProperties");

            IDictionaryEnumerator enumer = dynamicProperties.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (!((string) enumer.Key).Equals("dynamicProperties"))
                {
                    xmlWriter.WriteElementString((String) enumer.Key,
                                                 (String) enumer.Value);
                }
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }
    }
}
