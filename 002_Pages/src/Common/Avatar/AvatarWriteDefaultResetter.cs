/*
 * Records the local position, rotation or scale of chosen nodes in a built avatar and writes those
 * values back when reset is called. Targets are gathered only for the Battle animation mode. Both
 * setup overloads add to the same three lists: one finds nodes by name under the avatar's
 * GameObject, the other reads a table that gives a per-node flag for each channel. The values
 * stored are whatever the nodes hold at the moment setup runs.
 */
namespace Common.Avatar
{
    using System.Collections.Generic;
    using UnityEngine;

    internal sealed class AvatarWriteDefaultResetter
    {
        /// <summary>
        /// Each target pairs a transform with the local value captured at setup. RotationTarget and
        /// ScaleTarget do the same for rotation and scale.
        /// </summary>
        private struct PositionTarget
        {
            public Transform trans;
            public Vector3 pos;

            public PositionTarget(Transform trans, Vector3 pos)
            {
                this.trans = trans;
                this.pos = pos;
            }
        }
        private struct RotationTarget
        {
            public Transform trans;
            public Quaternion rot;

            public RotationTarget(Transform trans, Quaternion rot)
            {
                this.trans = trans;
                this.rot = rot;
            }
        }
        private struct ScaleTarget
        {
            public Transform trans;
            public Vector3 scale;

            public ScaleTarget(Transform trans, Vector3 scale)
            {
                this.trans = trans;
                this.scale = scale;
            }
        }
        /// <summary>
        /// Nothing removes duplicates. A node added twice is restored twice to the value captured
        /// each time.
        /// </summary>
        private List<PositionTarget> posTarget_ = new List<PositionTarget>();
        private List<RotationTarget> rotTarget_ = new List<RotationTarget>();
        private List<ScaleTarget> scaleTarget_ = new List<ScaleTarget>();
        // ========================================

        public AvatarWriteDefaultResetter()
        {
        }

        /// <summary>
        /// For Battle, searches the whole hierarchy under the root for add_camera, wep_R and wep_L.
        /// A name that is not found is skipped, and any other mode adds nothing.
        /// </summary>
        public void setup(GameObject avatarRoot, AvatarSetting setting)
        {
            switch (setting.AnimMode) {
            case AvatarSetting.AnimationMode.Battle:
                // add_camera - アバター基準位置を固定
                var add_camera = Util.FindChildObjectRecursive(avatarRoot.transform, "add_camera");
                if (add_camera != null) {
                    posTarget_.Add(new PositionTarget(add_camera.transform, add_camera.transform.localPosition));
                }
                // wep_L R - HPゲージ固定
                var wep_r = Util.FindChildObjectRecursive(avatarRoot.transform, "wep_R");
                if (wep_r != null) {
                    scaleTarget_.Add(new ScaleTarget(wep_r.transform, wep_r.transform.localScale));
                }
                var wep_l = Util.FindChildObjectRecursive(avatarRoot.transform, "wep_L");
                if (wep_l != null) {
                    scaleTarget_.Add(new ScaleTarget(wep_l.transform, wep_l.transform.localScale));
                }
                break;

            case AvatarSetting.AnimationMode.Custom_Home:
            case AvatarSetting.AnimationMode.Home:
            case AvatarSetting.AnimationMode.Organization:
            default:
                break;
            }
        }

        /// <summary>
        /// AvatarSettingのセットアップ後に呼んでください
        /// </summary>
        public void setup(AliceAvatar avatar)
        {
            // A null avatar or a null setting adds nothing.
            if (avatar?.Setting == null) { return; }
            switch (avatar.Setting.AnimMode) {
            case AvatarSetting.AnimationMode.Battle:
                break;

            default:
                return;
            }

            // Each table key names a node. The battle flag holds one bit per channel: 0x01
            // position, 0x02 rotation, 0x04 scale. Example: a flag of 0x05 records position and
            // scale but not rotation.
            var table = Singleton<Avatar_WritedefaultTableAccessor>.Instance;
            foreach (var key in table.Keys) {
                var trans = avatar.getNode(key);
                // Table keys with no matching node in this avatar are skipped.
                if (trans == null) { continue; }

                byte flag = table.getBattleFlag(key);
                @add(trans, (flag & 0x01) != 0, (flag & 0x02) != 0, (flag & 0x04) != 0);
            }
        }

        /// <summary>
        /// Writes every captured value back: positions first, then rotations, then scales. Before
        /// any setup the lists are empty and this does nothing. Repeated calls restore the same
        /// values.
        /// </summary>
        public void reset()
        {
            foreach (var target in posTarget_) { target.trans.localPosition = target.pos; }
            foreach (var target in rotTarget_) { target.trans.localRotation = target.rot; }
            foreach (var target in scaleTarget_) { target.trans.localScale = target.scale; }
        }

        /// <summary>
        /// A null transform is ignored. Each true channel stores the transform's current local
        /// value.
        /// </summary>
        private void @add(Transform target, bool isPos, bool isRot, bool isScale)
        {
            if (target == null) { return; }

            if (isPos) { posTarget_.Add(new PositionTarget(target, target.localPosition)); }
            if (isRot) { rotTarget_.Add(new RotationTarget(target, target.localRotation)); }
            if (isScale) { scaleTarget_.Add(new ScaleTarget(target, target.localScale)); }
        }
    }
}
