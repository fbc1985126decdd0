/*
 * Checks a server's TLS certificate chain on BestHTTP's alternate BouncyCastle-based SSL path by
 * pinning. The constructor turns each byte array in ccs into an uppercase hex string. IsValid
 * walks the chain and rejects it on any self-signed certificate, any expired certificate or any
 * failed signature check. It accepts the chain only when at least one certificate's SHA-256
 * signature hash equals one of those strings. Request shares a single instance across every
 * request that asks for pinning.
 */
using System;
using System.Security.Cryptography;
using BestHTTP;
using UnityEngine;
using UniRx;

namespace WebApi
{
    public sealed class SslVerifyer : Org.BouncyCastle.Crypto.Tls.ICertificateVerifyer
    {
        HashAlgorithm ha;
        string[] fps;
        /// <summary>
        /// Pinned SHA-256 digests, one per array; each is compared, as hex, against the hash of a
        /// certificate's signature bytes.
        /// </summary>
        byte[][] ccs =
        {
            new byte[]{0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58},
            new byte[]{0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58},
            new byte[]{0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58,0x58},
        };
        public SslVerifyer()
        {
            ha = SHA256.Create();
            fps = new string[ccs.Length];
            for (int i = 0; i < ccs.Length; i++)
            {
                fps[i] = tostr(ccs[i]);
            }
        }
        /// <summary>
        /// Writes each byte as two uppercase hex digits, so {0x0A,0xFF} becomes "0AFF"; null input
        /// gives null, which never equals a computed hash.
        /// </summary>
        string tostr(byte[] data)
        {
            if (data != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    sb.Append(data[i].ToString("X2"));
                }
                return sb.ToString();
            }
            return null;
        }

        public bool IsValid(Uri targetUri, Org.BouncyCastle.Asn1.X509.X509CertificateStructure[] certs)
        {
            var correct = false;
            if (certs.Length == 0)
            {
                return false;
            }

            try
            {
                Org.BouncyCastle.X509.X509Certificate prev = null;
                // Walks from the last certificate to the first, so each certificate's signature is
                // verified against the public key of the one visited just before it; the first
                // visited has nothing to check against.
                for (int i = certs.Length - 1; i >= 0; i--)
                {
                    //Check Self Sign
                    if (IsSelfSigned(certs[i]))
                    {
                        return false;
                    }
                    //Check Expired
                    if (certs[i].EndDate.ToDateTime() < DateTime.Now)
                    {
                        return false;
                    }
                    //Cert Info
                    Org.BouncyCastle.X509.X509Certificate x = new Org.BouncyCastle.X509.X509Certificate(certs[i]);
                    // The fingerprint is the hash of the certificate's signature value only, not
                    // of the whole encoded certificate.
                    string hex = tostr(ha.ComputeHash(x.GetSignature()));

                    //Check Sign
                    if (prev != null) { x.Verify(prev.GetPublicKey()); }
                    prev = x;
                    for (int j = 0; j < fps.Length; j++)
                    {
                        if (hex == fps[j])
                        { correct = true; }
                    }
                }
                // True only if some certificate matched a pin and no check above returned false.
                return correct;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private bool IsSelfSigned(Org.BouncyCastle.Asn1.X509.X509CertificateStructure cert)
        {
            return cert.Subject.Equivalent(cert.Issuer);
        }
    }
}
