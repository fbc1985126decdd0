// Stand-in for Unity's UnityEngine.Camera: keeps its projection settings; projects points with real math (nothing is drawn).
using System;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        static Camera s_Main;
        public static Camera main
        {
            get
            {
                if (s_Main != null && s_Main.isActiveAndEnabled) return s_Main;
                foreach (var c in FindObjectsOfType<Camera>()) if (c.gameObject.CompareTag("MainCamera")) return s_Main = c;
                return null;
            }
        }
        /// <summary>
        /// Always the main camera here; Unity's Camera.current names the camera that is rendering
        /// at the moment.
        /// </summary>
        public static Camera current { get { return main; } }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        /// <summary>
        /// Setting the aspect does nothing here; Unity keeps a set aspect until ResetAspect is
        /// called.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }
        Matrix4x4? m_WorldToCamera;
        // From the transform, unless set; ResetWorldToCameraMatrix goes back to the transform.
        public Matrix4x4 worldToCameraMatrix
        {
            get { if (m_WorldToCamera.HasValue) return m_WorldToCamera.Value; var m = Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); return m.inverse; }
            set { m_WorldToCamera = value; }
        }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = new Matrix4x4();
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    m.m00 = 1f / w; m.m11 = 1f / h; m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
                }
                else
                {
                    float t = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
                }
                return m;
            }
            // A set matrix is ignored here, and the matrix is always rebuilt from the fields
            // above; Unity keeps a set projection until ResetProjectionMatrix is called.
            set { }
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = projectionMatrix * (worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f));
            float w = v.w == 0f ? 1f : v.w;
            var view = worldToCameraMatrix.MultiplyPoint3x4(position);
            return new Vector3((v.x / w + 1f) * 0.5f, (v.y / w + 1f) * 0.5f, -view.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            var near = inv.MultiplyPoint(new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, -1f));
            var far = inv.MultiplyPoint(new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, 1f));
            var dir = (far - near).normalized;
            var fwd = transform.forward;
            float along = Vector3.Dot(dir, fwd);
            float zNear = Vector3.Dot(near - transform.position, fwd);
            return near + dir * ((position.z - zNear) / (along == 0f ? 1f : along));
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var vp = ScreenToViewportPoint(position);
            var a = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane));
            var b = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane + 1f));
            return new Ray(a, b - a);
        }
        /// <summary>
        /// Draws nothing here; Unity renders the camera's view once.
        /// </summary>
        public void Render() { }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public void ResetWorldToCameraMatrix() { m_WorldToCamera = null; }
    }
}
