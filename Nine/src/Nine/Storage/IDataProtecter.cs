/*
 * Pairs a Protect transform on byte arrays with an Unprotect counterpart.
 */
namespace Nine.Storage
{
    public interface IDataProtecter
    {
        byte[] Protect(byte[] bytes);
        byte[] Unprotect(byte[] bytes);
    }
}
