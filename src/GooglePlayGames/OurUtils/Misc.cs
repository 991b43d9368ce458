using System;

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        /**
         * Returns true if the two buffers are identical, by comparing their contents.
         */
        public static bool BuffersAreIdentical(byte[] a, byte[] b)
        {
            // The same reference, including both being null, counts as identical.
            if (a == b)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            // Equal lengths let the loop index b with a's indices safely.
            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; ++i)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// Returns a subset of the specified array as a new array.
        public static byte[] GetSubsetBytes(byte[] array, int offset, int length)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // offset must fall inside the array, so an empty array always throws, even when length
            // is 0.
            if (offset < 0 || offset >= array.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Subtracting avoids overflow in offset + length. For example, a 10-byte array at
            // offset 4 allows a length of up to 6.
            if (length < 0 || array.Length - offset < length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // A whole-array request returns the same instance, not a copy, so writes to the result
            // change the input.
            if (offset == 0 && length == array.Length)
            {
                return array;
            }

            byte[] result = new byte[length];
            Array.Copy(array, offset, result, 0, length);
            return result;
        }

        /**
	     * Returns a value if it is not null, else returns an exception.
	     *
	     * @param value Value to check.
	     * @return value if it is not null.
	     */
        public static T CheckNotNull<T>(T value)
        {
            // For a non-nullable value type this test is never true, and the value comes back
            // unchanged.
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            return value;
        }

        /**
	     * Returns a value if it is not null, else returns an exception.
	     *
	     * @param value Value to check.
         * @param paramName The name of the parameter to check for null..
	     * @return value if it is not null.
	     */
        public static T CheckNotNull<T>(T value, string paramName)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(paramName);
            }

            return value;
        }
    }
}
