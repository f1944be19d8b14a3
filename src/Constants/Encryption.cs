/*
 * Names the SHA256 hash algorithm and pairs it with a key size of 256 bits.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Encryption.
    /// </summary>
    internal class Encryption
    {
        public const string HashNameSHA256 = "SHA256";

        public const int KeySizeSHA256 = 256;
    }
}
