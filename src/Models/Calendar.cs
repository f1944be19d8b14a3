using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// One day of the calendar: its saint, the contacts feted that day and which face of its card
    /// is shown.
    /// </summary>
    [DataContract]
    public class Calendar : SaintDate
    {
        private Saint saint;
        private List<ThumbContact> contacts;
        private bool frontContentVisible;
        private bool backContentVisible;
        private bool backAddedNamesContentVisible;

        [DataMember(Name = "saint")]
        public Saint Saint
        {
            get
            {
                return saint;
            }

            set
            {
                saint = value;
                // Names added to or deleted from the saint change whether the day has added names.
                if (saint != null)
                {
                    saint.PropertyChanged += (sender, e) => NotifyPropertyChanged(nameof(HasAddedNames));
                }
            }
        }

        [DataMember(Name = "contacts")]
        public List<ThumbContact> Contacts
        {
            get
            {
                return contacts;
            }

            set
            {
                contacts = value;
                NotifyContactsChanged();
            }
        }

        /// <summary>
        /// Day and month, as the date picker of the add page shows them.
        /// </summary>
        public string DisplayDate => Date.ToString("dd MMMM");

        public bool HasContacts => contacts != null && contacts.Count > 0;

        public bool HasAddedNames => saint?.Saints != null && saint.Saints.Any(detail => detail.IsManualAdding);

        public bool IsFrontContentVisible
        {
            get
            {
                return frontContentVisible;
            }

            set
            {
                frontContentVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsBackContentVisible
        {
            get
            {
                return backContentVisible;
            }

            set
            {
                backContentVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsBackAddedNamesContentVisible
        {
            get
            {
                return backAddedNamesContentVisible;
            }

            set
            {
                backAddedNamesContentVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Call after changing the contacts in place.
        /// </summary>
        public void NotifyContactsChanged()
        {
            NotifyPropertyChanged(nameof(Contacts));
            NotifyPropertyChanged(nameof(HasContacts));
        }
    }
}
