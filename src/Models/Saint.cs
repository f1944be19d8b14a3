/*
 * Represents one calendar day with its month, day, main name and gender, plus the list of details
 * attached to it. The JSON keys are the lower-case names given in DataMember. DisplayName adds a
 * special-day label for the current year. Because the details list can change in place without its
 * setter running, NotifySaintsChanged lets callers refresh both the full list and the manually
 * added subset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MIROVIO.Saints.Mobile.Services;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class Saint : BaseObject
    {
        private List<Detail> saints;

        [DataMember(Name = "day")]
        public int Day { get; set; }

        [DataMember(Name = "month")]
        public int Month { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        public string DisplayName
        {
            get
            {
                var specialDay = string.Empty;
                // February 29 is skipped because building that date in a non-leap current year
                // would throw, so it never gets a special-day label.
                if (Day != 29 || Month != 2)
                {
                    specialDay = Services.Day.Instance.GetSpecialDay(new System.DateTime(System.DateTime.Today.Year, Month, Day));
                }

                // A non-empty label goes on a second line after a CRLF; otherwise only Name is
                // shown.
                return string.IsNullOrEmpty(specialDay) ? Name : $"{Name}\r\n{specialDay}";
            }
        }

        [DataMember(Name = "gender")]
        public Gender Gender { get; set; }

        [DataMember(Name = "saints")]
        public List<Detail> Saints
        {
            get
            {
                return saints;
            }

            set
            {
                // The check compares references, so assigning the same list raises nothing, and
                // adding to or removing from it also raises nothing.
                if (saints == value)
                {
                    return;
                }

                saints = value;
                NotifyPropertyChanged();
            }
        }

        public List<Detail> AddedSaints
        {
            get
            {
                // A new filtered list is built on every read, with no backing field, so its change
                // notice comes only from NotifySaintsChanged.
                return saints.Where(saint => saint.IsManualAdding).ToList();
            }
        }

        /// <summary>
        /// Call after changing the Saints list in place, so bindings to both the full list and the
        /// added subset read it again.
        /// </summary>
        public void NotifySaintsChanged()
        {
            NotifyPropertyChanged(nameof(Saints));
            NotifyPropertyChanged(nameof(AddedSaints));
        }
    }
}
