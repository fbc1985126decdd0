// Stand-in for Org.BouncyCastle.X509.X509Certificate of BestHTTP's bundled BouncyCastle: signature bytes, public key,
// and an RSA check of the signed part against an issuer's key.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;

namespace Org.BouncyCastle.X509
{
    public class X509Certificate
    {
        readonly X509CertificateStructure c_;
        readonly byte[] tbs_;
        readonly byte[] signature_;

        public X509Certificate(X509CertificateStructure c)
        {
            c_ = c;
            // Certificate ::= SEQUENCE { tbsCertificate, signatureAlgorithm, BIT STRING signature }
            int pos = 0, len;
            header(c.Der, ref pos, out len);
            int tbsStart = pos;
            header(c.Der, ref pos, out len);
            pos += len;
            tbs_ = new byte[pos - tbsStart];
            Array.Copy(c.Der, tbsStart, tbs_, 0, tbs_.Length);
            header(c.Der, ref pos, out len);
            pos += len;
            header(c.Der, ref pos, out len);
            signature_ = new byte[len - 1];
            Array.Copy(c.Der, pos + 1, signature_, 0, signature_.Length);
        }

        /// <summary>Steps over a DER tag and length; pos ends at the content.</summary>
        static void header(byte[] der, ref int pos, out int len)
        {
            pos++;
            len = der[pos++];
            if (len < 0x80) { return; }
            int n = len & 0x7f;
            len = 0;
            while (n-- > 0) { len = (len << 8) | der[pos++]; }
        }

        public byte[] GetSignature() { return (byte[])signature_.Clone(); }

        public AsymmetricKeyParameter GetPublicKey() { return new AsymmetricKeyParameter(c_.Cert.PublicKey.Key); }

        /// <summary>Throws when the signature does not match the key (RSA, the hash that the certificate names).</summary>
        public void Verify(AsymmetricKeyParameter key)
        {
            string alg = c_.Cert.SignatureAlgorithm.FriendlyName.ToUpperInvariant();
            string hash = alg.StartsWith("SHA512") ? "SHA512" : alg.StartsWith("SHA384") ? "SHA384" : alg.StartsWith("SHA256") ? "SHA256" : "SHA1";
            var d = new RSAPKCS1SignatureDeformatter(key.Key);
            d.SetHashAlgorithm(hash);
            if (!d.VerifySignature(HashAlgorithm.Create(hash).ComputeHash(tbs_), signature_))
            {
                throw new CryptographicException("certificate signature does not verify");
            }
        }
    }
}
