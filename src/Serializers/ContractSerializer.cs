/*
 * Turns models to and from UTF-8 text through a data contract serializer that each subclass builds
 * for the requested type. Deserialize and Serialize both go through CreateSerializer, so the
 * subclass alone decides between JSON and XML, while SerializationMode only records which.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace MIROVIO.Saints.Mobile.Serializers
{
    /// <summary>
    /// Serializer over a data contract serializer, so the models' data member names are the names
    /// written.
    /// </summary>
    public abstract class ContractSerializer : ISerializer
    {
        #region Properties

        public SerializationMode SerializationMode { get; set; }

        #endregion

        #region ISerializer implementation

        public T Deserialize<T>(string data)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            {
                return (T)CreateSerializer(typeof(T)).ReadObject(stream);
            }
        }

        public string Serialize<T>(T data)
        {
            using (var stream = new MemoryStream())
            {
                CreateSerializer(typeof(T)).WriteObject(stream, data);
                // The whole written buffer is decoded as UTF-8, the same encoding Deserialize
                // reads with, so text made here reads back into the same type.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        #endregion

        #region Methods

        protected abstract XmlObjectSerializer CreateSerializer(Type type);

        #endregion
    }
}
