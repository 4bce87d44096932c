/*
 * Turns strings into base64 ciphertext and back with a Rijndael cipher keyed by the MD5 digest of
 * a passphrase, and hashes strings to MD5 hex for stored passwords. Hide and Reveal must get the
 * same key text, since both derive the key and IV the same way. SaltyHide and SaltyReveal wrap
 * them, adding and then stripping a time prefix. Every cipher method logs its failures through
 * Log.Entry and returns an empty string instead of throwing, while the two hash helpers let
 * exceptions reach the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.IO;


namespace Wellavio
{
    public class HideAndSeek : IDisposable
    {

        #region IDisposable Methods

        /// <summary>
        /// Only a true argument runs Cleanup, which does no work; a subclass may override this to
        /// release resources of its own.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Cleanup();
        }
        private void Cleanup()
        {
        }

        /// <summary>
        /// Calls Dispose(true) and then tells the runtime not to finalize the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Hide string with cryptography
        /// </summary>
        public static String Hide(String plain, String key)
        {
            // The tag and ID form the prefix of any error entry, giving for example "HsHID0 "
            // before the exception message.
            string loggingFunctionnName = "HsHID";
            int loggingID = 0;

            try
            {
                //Initialize Rijndael cryptography
                Rijndael rd = Rijndael.Create();

                // The UTF-16 key bytes feed MD5, and the 16-byte digest becomes both the 128-bit
                // key and the IV for the default 128-bit block, so the same plain text and key
                // always give the same ciphertext.
                byte[] keys = Encoding.Unicode.GetBytes(key);
                byte[] hash = new MD5CryptoServiceProvider().ComputeHash(keys);
                rd.Key = hash;
                rd.IV = hash;

                //Conver to unicode array of bytes
                Byte[] array = Encoding.Unicode.GetBytes(plain);

                //Encode
                MemoryStream stream = new MemoryStream();
                // Writing through the encryptor leaves the ciphertext in the memory stream;
                // FlushFinalBlock must run before ToArray, or the padded last block is missing.
                CryptoStream crstream = new CryptoStream(stream, rd.CreateEncryptor(), CryptoStreamMode.Write);
                crstream.Write(array, 0, array.Length);
                crstream.FlushFinalBlock();

                //Convert to base64 string
                return Convert.ToBase64String(stream.ToArray());
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            // This is reached only after a logged failure; an empty plain text still encrypts to
            // one padded block, so an empty result here means an error.
            return "";
        }

        /// <summary>
        /// Reveal string with cryptography
        /// </summary>
        public static String Reveal(String cipher, String key)
        {
            string loggingFunctionnName = "HsREV";
            int loggingID = 0;

            try
            {
                //Conver to byte array from base64
                Byte[] array = Convert.FromBase64String(cipher);

                //Initialize Rijndael cryptography
                Rijndael rd = Rijndael.Create();
                // The key and IV are rebuilt exactly as in Hide. A different key text gives
                // garbled text or, more often, a padding error from FlushFinalBlock that lands in
                // the catch.
                byte[] keys = Encoding.Unicode.GetBytes(key);
                byte[] hash = new MD5CryptoServiceProvider().ComputeHash(keys);
                Array.Resize(ref hash, 16);
                rd.Key = hash;
                rd.IV = hash;

                MemoryStream stream = new MemoryStream();
                CryptoStream crstream = new CryptoStream(stream, rd.CreateDecryptor(), CryptoStreamMode.Write);
                crstream.Write(array, 0, array.Length);
                crstream.FlushFinalBlock();

                //Code into unicode string
                return Encoding.Unicode.GetString(stream.ToArray());
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            // Bad base64, a failed decryption or a null argument all end here as an empty string.
            return "";
        }

        /// <summary>
        /// Hides unique salted string.
        /// </summary>
        public static String SaltyHide(String plain, String key)
        {
            string loggingFunctionnName = "HsSLH";
            int loggingID = 0;

            try
            {
                //Create date string
                String date = DateTime.Now.ToLocalTime().ToString();
                // Putting the local time string in front makes repeated calls with the same plain
                // text give different ciphertexts; "After" marks where the real text begins.
                return (Hide(date + "After" + plain, key));
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return "";
        }

        /// <summary>
        /// Reveals unique salted string.
        /// </summary>
        public static String SaltyReveal(String cipher, String key)
        {
            string loggingFunctionnName = "HsSLR";
            int loggingID = 0;

            try
            {
                //Reveal the given string and chop off the date
                String plain = Reveal(cipher, key);

                // IndexOf finds the first "After", which is the salt marker, so an "After" inside
                // the original text survives: "<time>Afterab" gives "ab". Text without the marker,
                // including the empty result of a failed Reveal, is returned unchanged.
                if (plain.Contains("After"))
                    return (plain.Substring(plain.IndexOf("After") + "After".Length));
                else
                    return (plain);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return "";
        }

        /// <summary>
        /// Hash an input string and return the hash as
        /// a 32 character hexadecimal string.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 digest becomes
                // 32 characters; byte 10, for example, becomes "0a".
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        

        /// <summary>
        /// Verify a hash against a string.
        /// </summary>
        public static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // The ordinal ignore-case comparison lets an upper-case stored hex string match the
            // lower-case output of GetMd5Hash.
            return 0 == comparer.Compare(hashOfInput, hash);
        }
    }
}
