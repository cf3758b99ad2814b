/*
 * An authorization value made of a scheme and a token, with a helper that builds HTTP Basic
 * credentials; ToString joins the two with a space, the layout of an Authorization header.
 */
using System;
using System.Text;

namespace Nine.Transport
{
    public struct AuthenticationToken
    {
        public readonly string Schema;
        public readonly string Token;
        /// <summary>
        /// Missing is the default value with both fields null, so its IsValid is false.
        /// </summary>
        public static readonly AuthenticationToken Missing;

        public bool IsValid => Schema != null && Token != null;

        public AuthenticationToken(string schema, string token)
        {
            Schema = schema;
            Token = token;
        }

        public override string ToString() => Schema + " " + Token;

        public override bool Equals(object obj) => obj is AuthenticationToken && Equals((AuthenticationToken)obj);
        /// <summary>
        /// The scheme is compared case-insensitively and the token exactly.
        /// </summary>
        public bool Equals(AuthenticationToken other) => string.Equals(Schema, other.Schema, StringComparison.OrdinalIgnoreCase) && string.Equals(Token, other.Token);
        public override int GetHashCode() => Token.GetHashCode();

        /// <summary>
        /// Joins username and password with a colon and Base64-encodes the UTF-8 bytes, so "a" and
        /// "b" give "a:b" and then "YTpi"; both must be non-empty or ArgumentException is thrown.
        /// </summary>
        public static AuthenticationToken Basic(string username, string password, string schema = null)
        {
            if (string.IsNullOrEmpty(username))
                throw new ArgumentException(nameof(username));

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException(nameof(password));

            var text = username + ":" + password;

            return new AuthenticationToken(schema ?? "Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
        }
    }
}
