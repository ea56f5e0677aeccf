/*
 * Returns a copy of a name in which each character that Path.GetInvalidFileNameChars lists for the
 * platform is replaced by an underscore; null or empty input throws.
 */
using System;
using System.IO;

namespace Pritelio.Atlanta.Utilities
{
    public static class ValidFileNameGenerator
    {
        public static string GenerateValidFileName(string unsafeFileName)
        {
            if (unsafeFileName == null)
            {
                throw new ArgumentNullException("unsafeFileName");
            }

            if (unsafeFileName.Length == 0)
            {
                throw new ArgumentException("Cannot be empty");
            }

            var safeFileName = unsafeFileName.ToCharArray();

            // Example: on Windows "a/b:c" becomes "a_b_c", since both '/' and ':' are invalid
            // there.
            for (var ix = 0; ix < safeFileName.Length; ix++)
            {
                foreach (var invalidPathChar in Path.GetInvalidFileNameChars())
                {
                    if (safeFileName[ix] == invalidPathChar)
                    {
                        safeFileName[ix] = '_';
                    }
                }
            }

            return new string(safeFileName);
        }
    }
}
