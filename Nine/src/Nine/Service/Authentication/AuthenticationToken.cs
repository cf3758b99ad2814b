/*
 * Pairs a schema name with a token string as a value type. A token counts as valid only when both
 * parts are non-null, so the default value, exposed as Empty, is invalid.
 */
namespace Nine.Service.Authentication
{
    public struct AuthenticationToken
    {
        public string Schema;
        public string Token;

        public static readonly AuthenticationToken Empty = new AuthenticationToken();

        public bool IsValid
        {
            get { return Schema != null && Token != null; }
        }

        public override string ToString()
        {
            return Schema + " " + Token;
        }

        public override bool Equals(object obj)
        {
            return obj is AuthenticationToken && Equals((AuthenticationToken)obj);
        }

        public bool Equals(AuthenticationToken other)
        {
            return Schema == other.Schema && Token == other.Token;
        }

        public override int GetHashCode()
        {
            // Hashes only Token, which stays consistent with Equals because equal values always
            // share the same Token.
            return Token != null ? Token.GetHashCode() : 0;
        }
    }
}
