/*
 * Encrypts strings with Triple DES into Base64 text and reverses it, using a fixed IV and a
 * built-in key optionally mixed with a seed string. The default pair seeds with the machine name,
 * so text encrypted through them decrypts through them only where the machine name matches; the
 * MachineIndepended pair pass an empty seed and use the built-in key as is. Both directions share
 * DoCryptoOperation, which builds the algorithm and passes it to DoEncrypt or DoDecrypt through a
 * delegate.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelsaRen.Common.Misc
{
    public static class Crypto2
    {
        private delegate string CryptoOperationHandler(SymmetricAlgorithm alg, MemoryStream stream, string data);
        #region API

        public static string Encrypt(string data)
        {
            return Encrypt(data, System.Environment.MachineName);
        }

        public static string Decrypt(string data)
        {
            return Decrypt(data, System.Environment.MachineName);
        }

        public static string EncryptMachineIndepended(string data)
        {
            return Encrypt(data, string.Empty);
        }

        public static string DecryptMachineIndepended(string data)
        {
            return Decrypt(data, string.Empty);
        }

        public static string Encrypt(string data, string keySeed)
        {
            return DoCryptoOperation(data, keySeed, new CryptoOperationHandler(DoEncrypt));
        }

        public static string Decrypt(string data, string keySeed)
        {
            return DoCryptoOperation(data, keySeed, new CryptoOperationHandler(DoDecrypt));
        }

        #endregion

        static string DoCryptoOperation(string data, string keySeed, CryptoOperationHandler handler)
        {
            // Null or empty input gives an empty string in both directions, with no crypto work.
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            MemoryStream stream = new MemoryStream();

            var des = TripleDES.Create();
            var iv = new byte[] { 0x65, 0x70, 0x56, 0x78, 0x83, 0x54, 0x55, 0x81 };
            var key = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08,
                                  0x09, 0x0a, 0x0b, 0x0c, 0x0d, 0x0e, 0x0f, 0x10,
                                  0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };

            // Each key byte is XORed with the seed character at the same index, cast to byte so
            // only its low 8 bits count; the loop stops at the shorter of seed and key. Example: a
            // 5-character seed changes key bytes 0 to 4, and a 30-character seed uses only its
            // first 24 characters.
            if (!string.IsNullOrEmpty(keySeed))
            {
                for(int i = 0; i < key.Length; i++)
                {
                    if(i == keySeed.Length)
                    {
                        break;
                    }

                    key[i] = (byte)(key[i] ^ keySeed[i]);
                }
            }

            // Encrypt and Decrypt must use the same seed, since the key is the only input that
            // varies between calls.
            des.Key = key;
            des.IV = iv;

            return handler(des, stream, data);
        }

        static string DoEncrypt(SymmetricAlgorithm des, MemoryStream stream, string data)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            // Closing the CryptoStream writes the final padded block into the memory stream before
            // ToArray reads it; ToArray still works after the stream is closed.
            using (CryptoStream cStream = new CryptoStream(stream, des.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cStream.Write(bytes, 0, bytes.Length);
                cStream.Close();
            }

            return System.Convert.ToBase64String(stream.ToArray());
        }

        static string DoDecrypt(SymmetricAlgorithm des, MemoryStream stream, string data)
        {
            // Input must be valid Base64 or FromBase64String throws FormatException; the decrypted
            // bytes gather in the memory stream and are read as UTF-8.
            var bytes = System.Convert.FromBase64String(data);
            using (CryptoStream cStream = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cStream.Write(bytes, 0, bytes.Length);
                cStream.Close();
            }

            var decryptedBytes = stream.ToArray();

            return Encoding.UTF8.GetString(decryptedBytes);
        }
    }
}
