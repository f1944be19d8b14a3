/*
 * Base for data-contract models that report property changes; setters call NotifyPropertyChanged,
 * and the compiler fills in the calling property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class BaseObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
