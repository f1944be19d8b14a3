/*
 * French display labels for the four family celebration days, kept as constants so the same text
 * is used wherever they appear.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Day.
    /// </summary>
    public class Day
    {
        public const string MotherDay = "Fête des mères";

        public const string FatherDay = "Fête des pères";

        public const string GrandMotherDay = "Fête des grands-mères";

        public const string GrandFatherDay = "Fête des grands-pères";
    }
}
