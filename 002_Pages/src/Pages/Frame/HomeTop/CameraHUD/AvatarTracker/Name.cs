/*
 * Shows a nameplate label that follows an avatar's face on screen and plays a timed intro each
 * time it appears. setAvatar picks the nameplate id and fills the name and ruby labels. It also
 * reads a vertical screen offset and works out the final box width. TrackerBase.update then calls
 * updateCore every frame with the head's projected screen point. updateCore hides the plate when
 * the avatar is farther than 1000 units or off screen, and otherwise pins and tilts the plate at
 * that point. It then drives the deco line, labels, backgrounds and box width from tCnt_ minus
 * beginTOfs_.
 */
using System.Linq;
using Common.Avatar;
using Common.UI.Unit;
using PMath;
using Scenario.Character;
using UI;
using UnityEngine;
using Avatar = Scenario.Character.Avatar;

namespace Pages.Frame.HomeTop.CameraHUD.AvatarTracker
{
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/AvatarTracker/Name")]
    public class Name : TrackerBase
    {
        [SerializeField] private Octagon[] bg_;
        [SerializeField] private UITextEx[] nameLbl_;
        [SerializeField] private UITextEx[] rubyLbl_;
        [SerializeField] private UIImageEx decoLine;

        /// <summary>
        /// rotX_ is a fixed tilt in degrees. rotRateY_ is the yaw per screen width, measured from
        /// the centre: at the right edge (x/width = 1) the yaw is 0.5 * 52 = 26 degrees, and at the
        /// left edge it is -26.
        /// </summary>
        [SerializeField] private float rotX_ = -10f;
        [SerializeField] private float rotRateY_ = 52f;

        /// <summary>
        /// Every intro phase subtracts this from tCnt_, so changing it shifts all of the timings
        /// below together.
        /// </summary>
        [SerializeField] private float beginTOfs_ = 0.1f;
        [SerializeField] private ATDecoLine atDecoLine_;
        [SerializeField] private ATLabel atLabel_;
        [SerializeField] private ATBg atBg_;
        [SerializeField] private ATRect atRect_;
        /// <summary>
        /// Times in seconds after beginTOfs_. The line is hidden before t0, grows in width from t0
        /// to t1, thins from height 21 to 1 between t1 and t2, and stays settled after t2.
        /// </summary>
        [System.Serializable]
        private class ATDecoLine
        {
            public float t0 = 0.94f;
            public float t1 = 1.03f;
            public float t2 = 1.50f;
        }

        /// <summary>
        /// The name label appears after t0, the first ruby label after t1_0 and the second after
        /// t1_1.
        /// </summary>
        [System.Serializable]
        private class ATLabel
        {
            public float t0 = 0.71f;
            public float t1_0 = 1.01f;
            public float t1_1 = 1.11f;
        }

        /// <summary>
        /// Each background fills from t0 to t1, and background i starts i * td01 seconds later.
        /// </summary>
        [System.Serializable]
        private class ATBg
        {
            public float t0 = 0.72f;
            public float t1 = 0.96f;
            public float td01 = 0.01f;
        }

        /// <summary>
        /// The box width eases from 70 to rectSize_.x between t0 and t1.
        /// </summary>
        [System.Serializable]
        private class ATRect
        {
            public float t0 = 0.83f;
            public float t1 = 1.25f;
        }

        /// <summary>
        /// A fraction of screen height added to the projected y in updateCore.
        /// </summary>
        private float yOffset_;
        /// <summary>
        /// The final box size: x comes from the label widths, y is the height the rect had when the
        /// avatar was set.
        /// </summary>
        private Vector2 rectSize_;

        public override bool setAvatar(Avatar avatar)
        {
            // Root calls setAvatar every frame, and the base returns false while the avatar and
            // its chara id are unchanged, so the labels are only rebuilt when the avatar actually
            // changes.
            if(!base.setAvatar(avatar)) { return false; }
            
            // When the avatar is null, the labels, yOffset_ and rectSize_ keep their previous
            // values.
            if(avatar != null) {
                var aTable = Singleton<ActressTableAccessor>.Instance;
                var exATable = Singleton<Ex_ActressTableAccessor>.Instance;
                var accTable = Singleton<Accessory_BaseTableAccessor>.Instance;
                var charaTable = Singleton<Chara_BaseTableAccessor>.Instance;
                var nameplateTable = Singleton<NameplateTableAccessor>.Instance;

                var chara = UserStatus.Instance.characterList[avatar.CharaBaseId];
                
                var pltId = 0u;
                // Empty slots (0) are skipped, and the first accessory with a nonzero nameplate id
                // wins.
                foreach(var accSlotId in chara.AcsSlots) {
                    if(accSlotId == 0u) { continue; }
                    pltId = accTable.getNameplateId(accSlotId);
                    if(pltId == 0u) { continue; }
                    break;
                }
                // If no accessory supplies a nameplate, the ex-actress's own nameplate is used.
                if(pltId == 0u) {
                    pltId = exATable.getNameplateId(chara.ExActressId);
                }
                var name = Configs.getMessageStr(nameplateTable.getName(pltId));
                var rubi = Configs.getMessageStr(nameplateTable.getNameRuby(pltId));
                var actName = Configs.getMessageStr(aTable.getName(chara.ActressId));
                var charaIndex = PMath.CRC32.compute(actName);

                foreach (var lbl in nameLbl_) lbl.text = name;
                foreach (var lbl in rubyLbl_) lbl.text = rubi.ToUpper();

                yOffset_ = exATable.getNameplateOffset(chara.ExActressId);

                {
                    // Only the first label of each array is measured, after its text has been set.
                    // The width is the wider of the two plus 30, with a minimum of 110. For
                    // example, name 60 and ruby 95 give 125, while name 50 and ruby 40 give 80,
                    // which is raised to 110.
                    var nameSize = nameLbl_[0].calcPreferredSize();
                    var rubySize = rubyLbl_[0].calcPreferredSize();
                    var boxWidth = System.Math.Max(nameSize.x, rubySize.x);
                    rectSize_ = new Vector2(System.Math.Max(110f, boxWidth + 30f), rectTransform.sizeDelta.y);
                }
            }
            return true;
        }

        /// <summary>
        /// TrackerBase finds this transform by name and raises its world y by OffsetWPosY times the
        /// avatar's y scale.
        /// </summary>
        protected override string TargetObjName { get { return "mesh_face_hom"; } }
        protected override float OffsetWPosY { get { return 0.23f; } }

        protected override bool updateCore( float dt, bool isFirst,
                                          Vector3 tgtWPos, Vector2 tgtSPos,
                                          Camera camera, Vector3 camPos, Quaternion camRot)
        {
            const float AvtFadeDist = 1000f;
            const float AvtFadeDistSq = AvtFadeDist * AvtFadeDist;

            var avtDist = tgtWPos - camPos;

            // The squared lengths are compared to avoid a square root. Returning false makes the
            // base hide the plate and reset tCnt_.
            if( AvtFadeDistSq < avtDist.sqrMagnitude ) { return false; }

            // The offset is a fraction of screen height; for example, 0.05 on a 1080-pixel screen
            // is 54 pixels.
            tgtSPos.y += yOffset_ * Screen.height;

            // The check runs after the offset, so the plate hides as soon as its shifted point
            // leaves the screen.
            if (tgtSPos.x < 0 || Screen.width < tgtSPos.x ||
                 tgtSPos.y < 0 || Screen.height < tgtSPos.y) {
                return false;
            }

            // anchorMin and anchorMax share one normalized point, which pins the rect there, and
            // sizeDelta alone then sets its size.
            rectTransform.anchorMin = new Vector2(tgtSPos.x / Screen.width, tgtSPos.y / Screen.height);
            rectTransform.anchorMax = new Vector2(tgtSPos.x / Screen.width, tgtSPos.y / Screen.height);

            rectTransform.localRotation = Quaternion.Euler(
                rotX_, ((tgtSPos.x / Screen.width) - 0.5f) * rotRateY_, 0);

            {
                var adl = this.atDecoLine_;
                var time = tCnt_ - beginTOfs_;

                if (time < adl.t0) {
                    decoLine.gameObject.SetActive(false);
                }
                else {
                    decoLine.gameObject.SetActive(true);

                    // The final line width is twice the negated anchored x.
                    var startXPos = decoLine.rectTransform.anchoredPosition.x * -2;

                    // In the first phase the height stays 21 while the width eases from 0 to
                    // startXPos and anchorMax.x moves linearly from 0 to 1.
                    if (time < adl.t1) {
                        var t = (time - adl.t0) / (adl.t1 - adl.t0);
                        decoLine.rectTransform.sizeDelta = new Vector2(
                            NTweener.easeOutExpo(0, startXPos, t), 21);
                        decoLine.rectTransform.anchorMax = new Vector2(Mathf.Lerp(0, 1, t), 0.5f);
                    }
                    else if (time < adl.t2) {
                        var t = (time - adl.t1) / (adl.t2 - adl.t1);
                        decoLine.rectTransform.sizeDelta = new Vector2(
                            startXPos, NTweener.easeOutExpo(21, 1, t));
                        decoLine.rectTransform.anchorMax = new Vector2(1, 0.5f);
                    }
                    else {
                        decoLine.rectTransform.sizeDelta = new Vector2(startXPos, 1);
                        decoLine.rectTransform.anchorMax = new Vector2(1, 0.5f);
                    }
                }
            }

            {
                var al = this.atLabel_;
                var time = tCnt_ - beginTOfs_;

                // Only nameLbl_[0] is toggled, and rubyLbl_ must hold at least two labels.
                nameLbl_[0].gameObject.SetActive(al.t0 < time);
                rubyLbl_[0].gameObject.SetActive(al.t1_0 < time);
                rubyLbl_[1].gameObject.SetActive(al.t1_1 < time);
            }

            {
                var ab = this.atBg_;
                var time = tCnt_ - beginTOfs_;

                // Exactly two backgrounds are animated, so bg_ needs at least two entries. With
                // the defaults, bg_[1] starts at 0.73 and is full at 0.97, and both divide by the
                // same 0.24 span.
                for (var i = 0; i < 2; ++i) {
                    if (time < ab.t0 + i * ab.td01) {
                        bg_[i].setFillRate(0f);
                    }
                    else if (time < ab.t1 + i * ab.td01) {
                        var st = (time - (ab.t0 + i * ab.td01)) / (ab.t1 - ab.t0);
                        var r = NTweener.easeOutExpo(0, 1, st);
                        bg_[i].setFillRate(r);
                    }
                    else {
                        bg_[i].setFillRate(1f);
                    }
                }
            }

            {
                var ar = this.atRect_;
                var time = tCnt_ - beginTOfs_;

                // Before t0 the box sits at its starting width of 70.
                if (time < ar.t0) {
                    rectTransform.sizeDelta = new Vector2(70.0f, rectSize_.y);
                }
                else if (time < ar.t1) {
                    var rt = (time - ar.t0) / (ar.t1 - ar.t0);
                    rectTransform.sizeDelta = new Vector2(
                        NTweener.easeOutExpo(70f, rectSize_.x, rt),
                        rectSize_.y);
                }
                else {
                    rectTransform.sizeDelta = rectSize_;
                }
            }

            // Reaching here lets the base activate the plate.
            return true;
        }
    }
}
