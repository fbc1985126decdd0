// Stand-in for Org.BouncyCastle.Asn1.X509.X509Name of BestHTTP's bundled BouncyCastle: a distinguished name.
namespace Org.BouncyCastle.Asn1.X509
{
    public class X509Name
    {
        readonly string name_;
        public X509Name(string name) { name_ = name; }
        public bool Equivalent(X509Name other) { return other != null && string.Equals(name_, other.name_, System.StringComparison.OrdinalIgnoreCase); }
    }
}
