/*
 * Frames report bytes with a one-byte format marker and XORs the payload with a repeating key. It
 * also reverses that framing for server replies. XOR with the same key undoes itself, so Encrypt
 * serves both directions, and data without the marker passes through unchanged.
 */
using System.IO;

namespace Pritelio.CustomerService.Reporting
{
    public static class ReportEncryption
    {
        /// <summary>
        /// Written as the first output byte and tested as the first input byte.
        /// </summary>
        const int minimalEncryption = 2;

        public static void EncryptToStream(MemoryStream dataToEncrypt, Stream stream)
        {
            stream.WriteByte(minimalEncryption);
            var length = (int)dataToEncrypt.Length;
            // GetBuffer can be longer than the stream's content, so the copied length bounds the
            // loop.
            var encryptedData = dataToEncrypt.GetBuffer();
            Encrypt(encryptedData, length, stream);

        }
        static void Encrypt(byte[] buffer, int length, Stream stream)
        {
            var key = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F }; // placeholder key
            var keypos = 0;
            for (var i = 0; i < length; i++)
            {
                stream.WriteByte((byte)(buffer[i] ^ key[keypos]));
                keypos++;
                // The key repeats: with a 16-byte key, byte 17 uses key[1] again.
                if (keypos >= key.Length)
                    keypos = 0;
            }
            stream.Flush();
        }

        /// <summary>
        /// Empty input writes nothing to resultStream.
        /// </summary>
        public static void DecryptToStream(byte[] encryptedData, Stream resultStream)
        {
            if (encryptedData.Length == 0)
                return;

            if (encryptedData[0] == minimalEncryption)
            {
                var buffer = new byte[encryptedData.Length - 1];
                System.Array.Copy(encryptedData, 1, buffer, 0, buffer.Length);
                // The marker byte is dropped and the rest is XORed, which restores the plain
                // bytes.
                Encrypt(buffer, buffer.Length, resultStream);
            }
            else
                resultStream.Write(encryptedData, 0, encryptedData.Length);
        }
    }
}
