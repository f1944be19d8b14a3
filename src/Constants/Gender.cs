/*
 * Maps gender to display text and to one-letter codes: "Saint" for male, "Sainte" for female and
 * empty text when undefined.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    public class Gender
    {
        public const string StringGenderMale = "Saint";

        public const string StringGenderFemale = "Sainte";

        public const string StringGenderUndefined = "";

        public const string GenderMale = "M";

        public const string GenderFemale = "F";
    }
}
