using System.IO;
using System.Xml.Serialization;

namespace BuildPlus
{
    /// <summary>
    /// Base for data saved as XML text. PreSerialize runs before each save, so a subclass can
    /// prepare its fields first.
    /// </summary>
    public abstract class XmlSerializableData<T> where T : XmlSerializableData<T>
    {
        public virtual void PreSerialize()
        {
        }

        /// <summary>
        /// Calls PreSerialize, then writes the object as XML. Fields marked [XmlIgnore] are left out.
        /// </summary>
        public string ToXml()
        {
            PreSerialize();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using(StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads an object back from XML made by ToXml.
        /// </summary>
        public static T FromXml(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using(StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
