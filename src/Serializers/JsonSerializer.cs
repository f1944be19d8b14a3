/*
 * Builds a DataContractJsonSerializer for each type asked, so models go to and from JSON under
 * their data member names; the constructor marks the mode as Json.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MIROVIO.Saints.Mobile.Serializers
{
    /// <summary>
    /// JSON serializer.
    /// </summary>
    public class JsonSerializer : ContractSerializer
    {
        public JsonSerializer()
        {
            SerializationMode = SerializationMode.Json;
        }

        protected override XmlObjectSerializer CreateSerializer(Type type) => new DataContractJsonSerializer(type);
    }
}
