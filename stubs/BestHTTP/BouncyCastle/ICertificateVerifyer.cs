// Stand-in for Org.BouncyCastle.Crypto.Tls.ICertificateVerifyer of BestHTTP's bundled BouncyCastle: checks a server's chain.
using System;
using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    public interface ICertificateVerifyer
    {
        bool IsValid(Uri targetUri, X509CertificateStructure[] certs);
    }
}
