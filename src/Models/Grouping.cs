using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Items of a grouped list under their group's key.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }

        public K Key { get; }
    }
}
