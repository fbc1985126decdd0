// Stand-in for Org.BouncyCastle.Crypto.AsymmetricKeyParameter of BestHTTP's bundled BouncyCastle: a certificate's public key.
namespace Org.BouncyCastle.Crypto
{
    public class AsymmetricKeyParameter
    {
        internal readonly System.Security.Cryptography.AsymmetricAlgorithm Key;
        internal AsymmetricKeyParameter(System.Security.Cryptography.AsymmetricAlgorithm key) { Key = key; }
    }
}
