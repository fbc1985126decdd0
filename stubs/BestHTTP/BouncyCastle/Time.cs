// Stand-in for Org.BouncyCastle.Asn1.X509.Time of BestHTTP's bundled BouncyCastle: a certificate's date.
using System;

namespace Org.BouncyCastle.Asn1.X509
{
    public class Time
    {
        readonly DateTime date_;
        public Time(DateTime date) { date_ = date; }
        public DateTime ToDateTime() { return date_; }
    }
}
