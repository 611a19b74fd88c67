namespace Common.Utilities
{
    public static class ObjectExtensions
    {
        public static void CheckArgumentIsNull(this object obj, string name)
        {
            if (obj == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// The bytes as base64 text; null for none.
        /// </summary>
        public static string ToBase64(this byte[] bytes)
        {
            return bytes == null ? null : Convert.ToBase64String(bytes);
        }
    }
}
