/*
 * Wraps a Unity camera: it records a base pose, then converts between screen pixels, positions in
 * the parent's space, a camera-aligned space and a "slide" space, and moves the camera within
 * those spaces. resetBaseTransform stores BasePos, BaseOrthoRadiusY, the Forward/Up/Right axes and
 * the viewport vectors, and nearly every other method reads those stored values rather than the
 * live transform, so a rotation or FOV change has no effect until resetBaseTransform runs again.
 * In orthographic mode, the z axis of camera space and slide space stands for zoom:
 * orthographicSize = BaseOrthoRadiusY * 2^-z. Screen picking builds a ray from
 * getEyeVectorStartPos and getEyeVector, then intersects it with a plane.
 */
using UnityEngine;

namespace Sub
{
    [RequireComponent(typeof(Camera))]
    public sealed class SlideCamera : MonoBehaviourEx
    {
        /// <summary>
        /// Filled in by Awake, which runs before any other method here can use it.
        /// </summary>
        Camera camera_ = null;
        /// <summary>
        /// Field of view captured at the last resetBaseTransform; the viewport vectors are built
        /// from this value, not from the camera's current FOV.
        /// </summary>
        float fovCache_;

        /// <summary>
        /// When false, Awake calls setSlidePlaneNormal with slideSpaceNormal_, so slide space uses
        /// a custom plane instead of the camera axes.
        /// </summary>
        [SerializeField] bool useCameraLocalSpaceForSlide_ = true;
        [SerializeField] Vector3 slideSpaceNormal_ = new Vector3(0, 0, +1);
        /// <summary>
        /// Derived in setSlidePlaneNormal and only read while useCameraLocalSpaceForSlide_ is
        /// false.
        /// </summary>
        Vector3 slideSpaceRight_;
        Vector3 slideSpaceUp_;

        public Camera Camera { get { return this.camera_; } }
        /// <summary>
        /// Axes stored by resetBaseTransform; they do not follow later rotations of the transform.
        /// </summary>
        public Vector3 Forward { get; private set; }
        public Vector3 Up { get; private set; }
        public Vector3 Down { get; private set; }
        public Vector3 Left { get; private set; }
        public Vector3 Right { get; private set; }
        /// <summary>
        /// Each viewport vector points from the eye to the middle of one screen edge, on a plane
        /// one unit ahead, e.g. with FOV 60 ViewportTopVec = Forward + tan(30°)·Up ≈ Forward +
        /// 0.577·Up.
        /// </summary>
        public Vector3 ViewportTopVec { get; private set; }
        public Vector3 ViewportBottomVec { get; private set; }
        public Vector3 ViewportLeftVec { get; private set; }
        public Vector3 ViewportRightVec { get; private set; }
        /// <summary>
        /// Origin for camera-space and slide-space positions; BaseOrthoRadiusY is the orthographic
        /// size that counts as zoom 0.
        /// </summary>
        public Vector3 BasePos { get; private set; }
        public float BaseOrthoRadiusY { get; private set; }
        public bool IsMirror { get { return false; } }
        /// <summary>
        /// Half the view width in world units, orthographic size times the aspect ratio, e.g. size
        /// 5 on a 1920x1080 screen gives 5·1920/1080 ≈ 8.89; the setter divides by the same ratio.
        /// </summary>
        public float OrthoRadiusX
        {
            get
            {
                return this.camera_.orthographicSize * Screen.width / Screen.height;
            }
            set
            {
                this.camera_.orthographicSize = value * Screen.height / Screen.width;
            }
        }
        public float OrthoRadiusY
        {
            get { return this.camera_.orthographicSize; }
            set { this.camera_.orthographicSize = value; }
        }
        public bool UseCameraLocalSpaceForSlide { get { return this.useCameraLocalSpaceForSlide_; } }
        /// <summary>
        /// Each slide axis is either the stored camera axis or the custom plane axis, chosen by the
        /// same flag, so all three switch together.
        /// </summary>
        public Vector3 SlideSpaceNormal { get { return this.useCameraLocalSpaceForSlide_ ? this.Forward : this.slideSpaceNormal_; } }
        public Vector3 SlideSpaceRight { get { return this.useCameraLocalSpaceForSlide_ ? this.Right : this.slideSpaceRight_; } }
        public Vector3 SlideSpaceLeft { get { return -this.SlideSpaceRight; } }
        public Vector3 SlideSpaceUp { get { return this.useCameraLocalSpaceForSlide_ ? this.Up : this.slideSpaceUp_; } }
        public Vector3 SlideSpaceDown { get { return -this.SlideSpaceUp; } }

        /// <summary>
        /// A null pos makes the current position the base, while a given pos also moves the camera
        /// there. rot is applied before the axes are read, so they reflect it. orthoSize only sets
        /// the zoom reference and leaves the camera's orthographicSize as it is.
        /// </summary>
        public void resetBaseTransform(Vector3? pos = null, Quaternion? rot = null, float? orthoSize = null)
        {
            if (pos == null)
                this.BasePos = this.transform.localPosition;
            else
            {
                this.BasePos = pos.Value;
                this.transform.localPosition = pos.Value;
            }
            if (rot != null)
                this.transform.localRotation = rot.Value;
            if (orthoSize == null)
                this.BaseOrthoRadiusY = this.camera_.orthographicSize;
            else
                this.BaseOrthoRadiusY = orthoSize.Value;

            this.fovCache_ = this.camera_.fieldOfView;
            this.Forward = this.transform.forward;
            this.Up = this.transform.up;
            this.Down = -this.Up;
            this.Right = this.transform.right;
            this.Left = -this.Right;
            // tan(FOV/2) is the half-height of the view one unit ahead; the horizontal half-width
            // is the same value scaled by aspect.
            var height = Mathf.Tan(this.fovCache_ * Mathf.Deg2Rad * 0.5f);
            var vecV = this.Up * height;
            this.ViewportTopVec = this.Forward + vecV;
            this.ViewportBottomVec = this.Forward - vecV;
            var vecH = this.Right * height * this.camera_.aspect;
            this.ViewportRightVec = this.Forward + vecH;
            this.ViewportLeftVec = this.Forward - vecH;
        }
        /// <summary>
        /// planeVec acts both as the plane's normal and as a point on the plane. Solving dot(p +
        /// d·v − planeVec, planeVec) = 0 gives d. For example, planeVec (0,0,10), p at the origin
        /// and v (0,0,1) give d = 100/10 = 10, so the result is (0,0,10). A ray parallel to the
        /// plane makes dot2 zero, so the result has infinite or NaN components.
        /// </summary>
        public Vector3 getWorldPosOnPlaneFromScreen(Vector3 planeVec, Vector2 screenPos)
        {
            var v = this.getEyeVector(screenPos);
            var p = this.getEyeVectorStartPos(screenPos);
            var dot1 = Vector3.Dot(planeVec - p, planeVec);
            var dot2 = Vector3.Dot(v, planeVec);
            var d = dot1 / dot2;
            return (d * v) + p;
        }
        /// <summary>
        /// Intersects the ray with the plane z = posZ, e.g. p.z = −10, v.z = 1, posZ = 0 gives d =
        /// 10.
        /// </summary>
        public Vector3 getWorldPosOnPlaneXYFromScreen(float posZ, Vector2 screenPos)
        {
            var v = this.getEyeVector(screenPos);
            var p = this.getEyeVectorStartPos(screenPos);
            var d = (posZ - p.z) / v.z;
            return d * v + p;
        }
        /// <summary>
        /// Without a screen position, the ray starts at the camera and runs along Forward, which is
        /// the ray through the screen centre.
        /// </summary>
        public Vector3 getWorldPosOnPlaneXYFromScreen(float posZ)
        {
            var v = this.getEyeVector();
            var d = (posZ - this.transform.localPosition.z) / v.z;
            return d * v + this.transform.localPosition;
        }
        public Vector3 getWorldPosOnPlaneXZFromScreen(float posY, Vector2 screenPos)
        {
            var v = this.getEyeVector(screenPos);
            var p = this.getEyeVectorStartPos(screenPos);
            var d = (posY - p.y) / v.y;
            return d * v + p;
        }
        public Vector3 getWorldPosOnPlaneXZFromScreen(float posY)
        {
            var v = this.getEyeVector();
            var d = (posY - this.transform.localPosition.y) / v.y;
            return d * v + this.transform.localPosition;
        }
        public Vector3 getWorldPosOnPlaneYZFromScreen(float posX, Vector2 screenPos)
        {
            var v = this.getEyeVector(screenPos);
            var p = this.getEyeVectorStartPos(screenPos);
            var d = (posX - p.x) / v.x;
            return d * v + p;
        }
        public Vector3 getWorldPosOnPlaneYZFromScreen(float posX)
        {
            var v = this.getEyeVector();
            var d = (posX - this.transform.localPosition.x) / v.x;
            return d * v + this.transform.localPosition;
        }

        /// <summary>
        /// In orthographic mode the z component is dropped, because camera-space depth stands for
        /// zoom, not position.
        /// </summary>
        public Vector3 getWorldVecFromLocalVec(Vector3 localVec)
        {
            return localVec.x * this.Right + localVec.y * this.Up + localVec.z * (this.camera_.orthographic ? Vector3.zero : this.Forward);
        }

        public Vector3 getWorldVecFromLocalVec(Vector2 localVec)
        {
            return localVec.x * this.Right + localVec.y * this.Up;
        }

        /// <summary>
        /// Inverse of getWorldVecFromLocalVec; plain dot products work because the stored axes are
        /// unit length and perpendicular to each other.
        /// </summary>
        public Vector3 getLocalVecFromWorldVec(Vector3 worldVec)
        {
            return new Vector3(
                 Vector3.Dot(worldVec, this.Right),
                 Vector3.Dot(worldVec, this.Up),
                 this.camera_.orthographic ? 0 : Vector3.Dot(worldVec, this.Forward));
        }
        public Vector3 getCameraPosFromWorldPos(Vector3 worldPos)
        {
            return this.getLocalVecFromWorldVec(worldPos - this.BasePos);
        }
        public Vector3 getWorldPosFromCameraPos(Vector3 localVec)
        {
            return this.getWorldVecFromLocalVec(localVec) + this.BasePos;
        }

        /// <summary>
        /// The orthographic zoom follows a power of two: with base 5, z = 1 gives size 2.5 (zoom in
        /// 2x) and z = −1 gives 10. z is then cleared so the camera stays in its base plane.
        /// </summary>
        public void setPosByCameraSpace(Vector3 localVec)
        {
            if (this.camera_.orthographic)
            {
                this.OrthoRadiusY = this.BaseOrthoRadiusY * Mathf.Pow(2, -localVec.z);
                localVec.z = 0;
            }
            this.transform.localPosition = this.getWorldPosFromCameraPos(localVec);
        }

        public Vector3 getPosByCameraSpace()
        {
            if (this.camera_.orthographic)
            {
                var ret = this.getCameraPosFromWorldPos(this.transform.localPosition);
                // Inverse of the zoom rule: size 2.5 with base 5 gives −log2(0.5) = 1.
                ret.z = -Mathf.Log(this.OrthoRadiusY / this.BaseOrthoRadiusY, 2);
                return ret;
            }
            else
                return this.getCameraPosFromWorldPos(this.transform.localPosition);
        }

        /// <summary>
        /// Blends the four viewport vectors by screen fraction. The horizontal and vertical blends
        /// each contain Forward once, so one Forward is subtracted. The screen centre (0.5, 0.5)
        /// gives Forward, and pixel (0,0) gives Forward − horizontal half-width − vertical
        /// half-height. The result is not normalized; its component along Forward is 1. In
        /// orthographic mode every pixel shares the direction Forward.
        /// </summary>
        public Vector3 getEyeVector(Vector2 screenPos)
        {
            if (this.camera_.orthographic)
                return this.Forward;
            else
            {
                var bufX = screenPos.x / Screen.width;
                var bufY = screenPos.y / Screen.height;
                if (this.IsMirror)
                    return this.ViewportRightVec * (1 - bufX) + this.ViewportLeftVec * bufX + this.ViewportBottomVec * (1 - bufY) + this.ViewportTopVec * bufY - this.Forward;
                else
                    return this.ViewportLeftVec * (1 - bufX) + this.ViewportRightVec * bufX + this.ViewportBottomVec * (1 - bufY) + this.ViewportTopVec * bufY - this.Forward;
            }
        }
        public Vector3 getEyeVectorStartPos(Vector2 screenPos)
        {
            if (this.camera_.orthographic)
            {
                // World units per pixel equal 2·size/height, e.g. size 5 at 1080 pixels high gives
                // a pixel 540 above the centre an offset of 5 units up.
                var ratio = this.camera_.orthographicSize / Screen.height * 2;
                var sp = ratio * (screenPos - 0.5f * new Vector2(Screen.width, Screen.height));
                if (this.IsMirror)
                    return this.transform.localPosition - sp.x * this.Right + sp.y * this.Up;
                else
                    return this.transform.localPosition + sp.x * this.Right + sp.y * this.Up;
            }
            else
                return this.transform.localPosition;
        }

        public Vector3 getEyeVector()
        {
            return this.Forward;
        }

        /// <summary>
        /// Uses the camera's live state through WorldToScreenPoint, not the stored axes.
        /// </summary>
        public Vector3 getScreenPosFromWorldPos(Vector3 worldPos)
        {
            if (this.IsMirror)
            {
                var ret = camera_.WorldToScreenPoint(worldPos);
                ret.x = Screen.width - ret.x;
                return ret;
            }
            else
                return camera_.WorldToScreenPoint(worldPos);
        }

        /// <summary>
        /// A null normal switches back to camera axes. Otherwise the stored Right and Up are
        /// projected onto the plane and normalized, so resetBaseTransform must run first. A normal
        /// parallel to Right or Up leaves that axis as a zero vector after Normalize. The
        /// dot-product conversions below only undo each other exactly when the three slide axes are
        /// mutually perpendicular.
        /// </summary>
        public void setSlidePlaneNormal(Vector3? slidePlaneNormal)
        {
            if (slidePlaneNormal == null)
                this.useCameraLocalSpaceForSlide_ = true;
            else
            {
                this.useCameraLocalSpaceForSlide_ = false;
                this.slideSpaceNormal_ = slidePlaneNormal.Value;
                this.slideSpaceNormal_.Normalize();

                this.slideSpaceRight_ = this.Right - Vector3.Dot(this.Right, this.slideSpaceNormal_) * this.slideSpaceNormal_;
                this.slideSpaceRight_.Normalize();
                this.slideSpaceUp_ = this.Up - Vector3.Dot(this.Up, this.slideSpaceNormal_) * this.slideSpaceNormal_;
                this.slideSpaceUp_.Normalize();
            }
        }
        public Vector3 getSlideSpaceVecFromWorldVec(Vector3 worldVec)
        {
            return new Vector3(
                Vector3.Dot(this.SlideSpaceRight, worldVec),
                Vector3.Dot(this.SlideSpaceUp, worldVec),
                Vector3.Dot(this.SlideSpaceNormal, worldVec));
        }
        public Vector3 getWorldVecFromSlideSpaceVec(Vector3 slideSpaceVec)
        {
            return slideSpaceVec.x * this.SlideSpaceRight
                + slideSpaceVec.y * this.SlideSpaceUp
                + slideSpaceVec.z * this.SlideSpaceNormal;
        }
        public Vector3 getSlideSpacePosFromWorld(Vector3 worldPos)
        {
            return this.getSlideSpaceVecFromWorldVec(worldPos - this.BasePos);
        }
        public Vector3 getWorldPosFromSlideSpace(Vector3 slideSpacePos)
        {
            return this.getWorldVecFromSlideSpaceVec(slideSpacePos) + this.BasePos;
        }

        /// <summary>
        /// Uses the same power-of-two zoom rule for z as setPosByCameraSpace.
        /// </summary>
        public void setPosBySlideSpace(Vector3 slideSpacePos)
        {
            if (this.camera_.orthographic)
            {
                this.OrthoRadiusY = this.BaseOrthoRadiusY * Mathf.Pow(2, -slideSpacePos.z);
                slideSpacePos.z = 0;
            }
            this.transform.localPosition = this.getWorldPosFromSlideSpace(slideSpacePos);
        }

        public Vector3 getPosBySlideSpace()
        {
            if (this.camera_.orthographic)
            {
                var ret = this.getSlideSpacePosFromWorld(this.transform.localPosition);
                ret.z = -Mathf.Log(this.OrthoRadiusY / this.BaseOrthoRadiusY, 2);
                return ret;
            }
            else
                return this.getSlideSpacePosFromWorld(this.transform.localPosition);
        }

        /// <summary>
        /// In perspective mode, ip is the target's depth along Forward. Moving the target along its
        /// ray from the camera by shiftAmount/ip of its offset, and scaling it by the same factor,
        /// keeps its projected size. For example, depth 10 and shift 5 give depth 15 and scale
        /// ×1.5. An ip of zero divides by zero. The target's local position is compared with the
        /// camera's local position. In orthographic mode, moving along Forward alone leaves the
        /// image unchanged.
        /// </summary>
        public void shiftDepthWithoutChangingRenderedVisual(Transform target, float shiftAmount)
        {
            if (this.camera_.orthographic)
                target.localPosition = target.localPosition + this.Forward * shiftAmount;
            else
            {
                var targetVec = target.localPosition - this.transform.localPosition;
                var ip = Vector3.Dot(targetVec, this.Forward);
                target.localPosition += targetVec * (shiftAmount / ip);
                target.localScale *= (1 + shiftAmount / ip);
            }
        }
        /// <summary>
        /// Same computation as the Transform overload, but it returns the new position and the
        /// scale factor instead of applying them; the orthographic scale is 1.
        /// </summary>
        public void shiftDepthWithoutChangingRenderedVisual(Vector3 targetPos, float shiftAmount, out Vector3 dstPos, out float dstScale)
        {
            if (this.camera_.orthographic)
            {
                dstPos = targetPos + this.Forward * shiftAmount;
                dstScale = 1;
            }
            else
            {
                var targetVec = targetPos - this.transform.localPosition;
                var ip = Vector3.Dot(targetVec, this.Forward);
                dstPos = targetPos + targetVec * (shiftAmount / ip);
                dstScale = 1 + shiftAmount / ip;
            }
        }

        /// <summary>
        /// The camera must be fetched before resetBaseTransform reads it, and the axes must exist
        /// before setSlidePlaneNormal projects them.
        /// </summary>
        void Awake()
        {
            this.camera_ = this.GetComponent<Camera>();
            this.resetBaseTransform();

            if (!this.useCameraLocalSpaceForSlide_)
                this.setSlidePlaneNormal(this.slideSpaceNormal_);
        }
    }
}
