/*
 * Hands out serializers by SerializationMode from one shared manager. The private constructor
 * registers one JSON and one XML serializer when the instance is first used. Each lookup scans
 * that list under its SyncRoot lock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MIROVIO.Saints.Mobile.Serializers
{
    public class SerializerManager
    {
        private static SerializerManager instance;
        private List<ISerializer> serializers;

        #region Constructor
        private SerializerManager()
        {
            // Initialization
            Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The manager and its serializer list are created on first access and reused for the rest
        /// of the process.
        /// </summary>
        public static SerializerManager Instance => instance ?? (instance = new SerializerManager());

        #endregion

        #region Public methods

        public ISerializer GetSerializer(SerializationMode mode)
        {
            ISerializer serializer = null;
            lock ((serializers as ICollection).SyncRoot)
            {
                // SingleOrDefault returns null when no serializer has the mode and throws if two
                // share it, so each mode must be registered at most once.
                serializer = serializers.SingleOrDefault(ser => ser.SerializationMode == mode);
            }
            return serializer;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initialize the manager.
        /// </summary>
        private void Initialize()
        {
            serializers = new List<ISerializer>();
            serializers.Add(new JsonSerializer());
            serializers.Add(new XmlSerializer());
        }

        #endregion
    }
}
