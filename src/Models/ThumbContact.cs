/*
 * Holds the contact data shown in lists: id, names, a date, an image path and the contact's phones
 * and addresses. It serializes to the JSON keys given in DataMember. The date has one backing
 * field behind two views, DateTime for code and StringDate for JSON, so either stays in sync with
 * the other. The image itself and the selection flag are not DataMembers, and some setters raise
 * change notices while others don't.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class ThumbContact : BaseObject
    {
        DateTime date;
        ImageSource image;
        List<string> phoneNumbers;
        List<string> emailAddresses;
        bool selected;

        public ThumbContact()
        {
            // Only the phone list starts empty; the address list stays null until something sets
            // it.
            phoneNumbers = new List<string>();
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        public string DisplayName
        {
            get
            {
                // Trim removes the joining space when a part is missing or empty, so a null
                // Firstname with Name "Martin" gives "Martin". Firstname "Anne" with Name "Martin"
                // gives "Anne Martin".
                return $"{Firstname} {Name}".Trim();
            }
        }

        /// <summary>
        /// Serialized as day/month/year and read back in that same form, whatever the culture. A
        /// failed parse sets the date to DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "date")]
        public string StringDate
        {
            get
            {
                // The invariant culture keeps the slashes and digits fixed, so the text parses
                // back with the same pattern in the setter.
                return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
            set
            {
                DateTime.TryParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }

            set
            {
                // This setter raises no change notice; the check only skips a redundant
                // assignment. The same field backs StringDate.
                if (date == value)
                {
                    return;
                }

                date = value;
            }
        }

        [DataMember(Name = "firstname")]
        public string Firstname { get; set; }

        [DataMember(Name = "image")]
        public string ImagePath { get; set; }

        public ImageSource Image
        {
            get
            {
                return image;
            }

            set
            {
                // Every assignment raises a notice, even for the same source. HasImage is worked
                // out from this value on each read.
                image = value;
                NotifyPropertyChanged();
            }
        }

        public bool HasImage
        {
            get
            {
                return Image != null;
            }
        }

        [DataMember(Name = "phones")]
        public List<string> PhoneNumbers
        {
            get
            {
                return phoneNumbers;
            }

            set
            {
                // As with the other list properties, the notice depends on a reference change, so
                // editing the list in place raises none.
                if (phoneNumbers == value)
                {
                    return;
                }

                phoneNumbers = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember(Name = "addresses")]
        public List<string> EmailAddresses
        {
            get
            {
                return emailAddresses;
            }

            set
            {
                if (emailAddresses == value)
                {
                    return;
                }

                emailAddresses = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Holds UI selection state only; it is not a DataMember, so it is not saved.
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
