// Base64 of UTF-8 text.
namespace EduUtils.Common
{
    public static class StringUtils
    {
        public static string Base64Encode(string plainText)
        {
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        /// Throws FormatException when the text is not Base64.
        /// </summary>
        public static string Base64Decode(string base64Text)
        {
            return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(base64Text));
        }
    }
}
