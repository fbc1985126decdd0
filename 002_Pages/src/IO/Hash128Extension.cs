/*
 * Holds byte-size constants paired with their signature strings, and adds a Hash128 extension that
 * encodes the hash's string form as UTF-8 bytes.
 */
namespace IO {
    using System.Text;

    using UnityEngine;

    public static class Hash128Extension {
        public const int HASH128_BYTE_SIZE = 32;

        public const int UNITY_SIGNATURE_BYTE_SIZE = 5;
        public const string UNITY_SIGNATURE_STRING = "Unity";

        public const int HTML_TAG_BYTE_SIZE = 6;
        public const string HTML_TAG_STRING = "<html>";


        public static byte[] toBytes(this Hash128 hash) {
            return Encoding.UTF8.GetBytes(hash.ToString());
        }
    }
}
