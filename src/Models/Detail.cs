using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// A first name feted on a day, from the calendar or added by the user.
    /// </summary>
    [DataContract]
    public class Detail : BaseObject
    {
        private bool selected;

        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// "M" or "F".
        /// </summary>
        [DataMember(Name = "gender")]
        public string StringGender { get; set; }

        public bool IsManualAdding { get; set; }

        /// <summary>
        /// Selection state for the screen only; it is not serialized.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return selected;
            }

            set
            {
                if (selected == value)
                {
                    return;
                }

                selected = value;
                NotifyPropertyChanged();
            }
        }
    }
}
