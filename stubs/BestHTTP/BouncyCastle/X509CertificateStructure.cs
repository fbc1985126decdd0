// Stand-in for Org.BouncyCastle.Asn1.X509.X509CertificateStructure of BestHTTP's bundled BouncyCastle: one DER certificate.
namespace Org.BouncyCastle.Asn1.X509
{
    public class X509CertificateStructure
    {
        internal readonly System.Security.Cryptography.X509Certificates.X509Certificate2 Cert;
        internal readonly byte[] Der;

        /// <summary>
        /// This constructor takes DER bytes; BouncyCastle's constructors take parsed ASN.1 parts
        /// instead.
        /// </summary>
        public X509CertificateStructure(byte[] der)
        {
            Der = der;
            Cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(der);
        }

        public Time EndDate { get { return new Time(Cert.NotAfter); } }
        public X509Name Subject { get { return new X509Name(Cert.SubjectName.Name); } }
        public X509Name Issuer { get { return new X509Name(Cert.IssuerName.Name); } }
    }
}
