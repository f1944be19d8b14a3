/*
 * Builds a DataContractSerializer for each type asked, so models go to and from XML, and the
 * constructor marks the mode as Xml.
 */
using System;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Serializers
{
    /// <summary>
    /// XML serializer.
    /// </summary>
    public class XmlSerializer : ContractSerializer
    {
        public XmlSerializer()
        {
            SerializationMode = SerializationMode.Xml;
        }

        protected override XmlObjectSerializer CreateSerializer(Type type) => new DataContractSerializer(type);
    }
}
