using System.Text;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// A first name of the search list.
    /// </summary>
    public class Firstname
    {
        public Firstname(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The initial in capitals and without its accent, the key of the name's group: "élodie"
        /// goes under "E".
        /// </summary>
        public string NameSort => Name.Normalize(NormalizationForm.FormD).Substring(0, 1).ToUpper();
    }
}
