// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerTexture: decodes the downloaded body into a Texture2D.
namespace UnityEngine.Networking
{
    public sealed partial class DownloadHandlerTexture : DownloadHandlerBuffer
    {
        Texture2D m_Texture;

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && isDone)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(GetData());
                }
                return m_Texture;
            }
        }
    }
}
