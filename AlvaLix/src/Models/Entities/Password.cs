/*
 * Stores one password as a single string. SetHash derives a PBKDF2 key with SHA-256 from a fresh
 * random salt and saves it as "iterations.salt.key", with salt and key in Base64. HashesAreEqual
 * reads that format back, derives the key again with the stored salt and iteration count, and
 * compares the two in fixed time. Any stored value that does not split into three parts is instead
 * compared as an uppercase hex SHA-256 of the UTF-8 password.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text;

namespace AlvaLix.Models.Entities
{
    public class Password
    {
        [Key]
        public int Id { get; set; }
        [StringLength(200)]
        public string PasswordHash { get; set; }

        /// <summary>
        /// Sizes in bytes for the random salt and the derived key, and the PBKDF2 round count
        /// written into every new hash.
        /// </summary>
        private const int SaltSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 100000;

        /// <summary>
        /// Takes the iteration count as a parameter so that stored hashes are checked with the
        /// count they were made with, not the current constant.
        /// </summary>
        private static byte[] DeriveKey(string plainPass, byte[] salt, int iterations)
        {
            using (var kdf = new Rfc2898DeriveBytes(plainPass, salt, iterations, HashAlgorithmName.SHA256))
                return kdf.GetBytes(KeySize);
        }

        /// <summary>
        /// Plain unsalted SHA-256. It is used only for stored values that are not in the three-part
        /// format.
        /// </summary>
        private byte[] GetHash(string inputString)
        {
            HashAlgorithm algorithm = SHA256.Create();
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public void SetHash(string plainPass)
        {
            byte[] salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            byte[] key = DeriveKey(plainPass, salt, Iterations);
            // Base64 never contains '.', so the dot separators split back into exactly three
            // parts.
            PasswordHash = Iterations + "." + Convert.ToBase64String(salt) + "." + Convert.ToBase64String(key);
        }

        /// <summary>
        /// A missing hash never matches. Malformed Base64, or a non-positive or unparsable
        /// iteration count, gives false instead of throwing.
        /// </summary>
        public bool HashesAreEqual(string plainPass)
        {
            if (PasswordHash == null)
                return false;
            string[] parts = PasswordHash.Split('.');
            if (parts.Length == 3)
            {
                int iterations;
                byte[] salt;
                byte[] expected;
                try
                {
                    if (!int.TryParse(parts[0], out iterations) || iterations <= 0)
                        return false;
                    salt = Convert.FromBase64String(parts[1]);
                    expected = Convert.FromBase64String(parts[2]);
                }
                catch (FormatException)
                {
                    return false;
                }
                byte[] actual = DeriveKey(plainPass, salt, iterations);
                // The length check comes first because FixedTimeEquals returns false for spans of
                // different lengths.
                return actual.Length == expected.Length && CryptographicOperations.FixedTimeEquals(actual, expected);
            }
            // A hex digest contains no dots, so values in this format end up here. "X2" yields
            // uppercase, so the stored value must also be uppercase to match.
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(plainPass))
                sb.Append(b.ToString("X2"));
            return PasswordHash == sb.ToString();
        }
        
    }
}
