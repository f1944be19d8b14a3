/*
 * Contract for turning objects into strings and back. The SerializationMode property picks JSON or
 * XML as the format.
 */
namespace MIROVIO.Saints.Mobile.Serializers
{
	/// <summary>
    /// Serializer.
    /// </summary>
    public interface ISerializer
    {
        SerializationMode SerializationMode
        {
            get;
            set;
        }

        T Deserialize<T> (string data);

        string Serialize<T> (T data);
    }

    public enum SerializationMode
    {
        Json,
        Xml,
    }
}
