/*
 * Encrypts and decrypts strings with Windows DPAPI (ProtectedData) under the current user's scope,
 * so only the same user account can decrypt them. Protect returns raw encrypted bytes, but
 * Unprotect takes a Base64 string, so callers must Base64-encode the output of Protect before
 * passing it back. Both methods use one shared entropy array and turn any failure into a null
 * return.
 */
namespace Converter
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    internal class PasswordProtection
    {
        /// <summary>
        /// Extra entropy mixed into both calls; data protected with one entropy value cannot be
        /// unprotected with a different one.
        /// </summary>
        private static byte[] s_aditionalEntropy = { 0, 0, 0, 0, 0 };

        /// <summary>
        /// Returns an encrypted byte array or null in case of error
        /// </summary>
        public static byte[] Protect(string data)
        {
            try
            {
                byte[] encData_byte = ProtectedData.Protect(Encoding.ASCII.GetBytes(data), s_aditionalEntropy, DataProtectionScope.CurrentUser);
                return encData_byte;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Data was not encrypted. An error occurred.");
                Console.WriteLine(e.ToString());
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an unencrypted string or null in case of error
        /// </summary>
        public static string Unprotect(string str)
        {
            try
            {
                // Input that is not valid Base64 throws a FormatException, which the general catch
                // turns into a null return.
                byte[] data = Convert.FromBase64String(str);
                byte[] decodedData = ProtectedData.Unprotect(data, s_aditionalEntropy, DataProtectionScope.CurrentUser);
                string unprotectedData = Encoding.ASCII.GetString(decodedData);
                return unprotectedData;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Data was not decrypted. An error occurred.");
                Console.WriteLine(e.ToString());
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
