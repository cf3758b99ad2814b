/*
 * Length limits and regular expression patterns that validation attributes reference, plus a
 * timestamp format.
 */
namespace System.ComponentModel.DataAnnotations
{
    public static class Const
    {
        public const int MaxNameLength = 128;
        public const int MaxUserNameLength = 20;
        public const int MaxStringLength = 4096;
        public const int MaxUrlLength = 2048;
        public const int MaxShortMessageTextLength = 140;

        public const string Id = "^(\\w{8,256})$";
        public const string Phone = "^([A-Za-z0-9.+=]{8,256})$";
        public const string Name = "^[A-Za-z][A-Za-z0-9._]{2,32}$";
        public const string UserName = "^[A-Za-z][A-Za-z0-9._]{5,20}$";
        /// <summary>
        /// Requires at least one uppercase letter and one digit, and rejects any character repeated
        /// three times in a row. It allows 6 to 12 letters, digits or @, so Abc123 passes but
        /// AAAb12 fails.
        /// </summary>
        public const string Password = "^(?=.*[A-Z])(?=.*\\d)(?!.*(.)\\1\\1)[a-zA-Z0-9@]{6,12}$";

        /// <summary>
        /// Fixed-width digits from the year down to ten-millionths of a second, so formatted
        /// strings sort in time order.
        /// </summary>
        public const string StorageDateTimeFormat = "yyyyMMddHHmmssfffffff";
    }
}
