// Stand-in for Unity's UnityEngine.WWWForm: form fields encoded as application/x-www-form-urlencoded.
using System.Text;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly StringBuilder m_Fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_Fields.Length > 0) m_Fields.Append('&');
            // Null is sent as empty here; Unity throws ArgumentNullException.
            m_Fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? string.Empty));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(m_Fields.ToString()); }
        }
    }
}
