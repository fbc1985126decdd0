/*
 * Owns one part sync controller for each SP combo group (melee, shot, other and option) and passes
 * calls on to all of them. The constructor sorts the SPComboObject children of an attachment part
 * by Mode, briefly activates them so the controllers can be built from them, and then deactivates
 * them again, leaving every sorted object inactive. After that, setActive, request, clearCache and
 * reset forward to the controllers, and setActive routes by the mode bits and the weapon flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Common.Avatar
{
    public sealed class SpPartsSyncAnimController
    {
        ShortWeaponPartsSyncAnimController meleeWepPartsMng_;

        LongWeaponPartsSyncAnimController shotWepPartsMng_;

        OtherWeaponPartsSyncAnimController otherWepPartsMng_;

        OptionPartsSyncAnimController optPartsMng_;

        public SpPartsSyncAnimController(AvatarAssetsCache.AttachmentParts targetParts)
        {
            var meleeObjs = new List<SPComboObject>();
            var shotObjs = new List<SPComboObject>();
            var otherObjs = new List<SPComboObject>();
            var options = new List<SPComboObject>();

            // Targetごとに分ける
            foreach (var prefab in targetParts.ChildrenPrefab)
            {
                var spCombo = prefab.gameObject.GetComponent<SPComboObject>();
                if (spCombo == null)
                    continue;

                // Matches Mode exactly, so a child whose Mode combines flags, such as Melee | Shot
                // (value 3), falls to default and gets no controller. Children without an
                // SPComboObject are skipped before this point.
                switch (spCombo.Mode)
                {
                    case SPComboObject.TargetMode.Melee:
                        meleeObjs.Add(spCombo);
                        break;

                    case SPComboObject.TargetMode.Shot:
                        shotObjs.Add(spCombo);
                        break;

                    case SPComboObject.TargetMode.Other:
                        otherObjs.Add(spCombo);
                        break;

                    default:
                        break;
                }
            }

            // PartsSyncAnimControllerはアクティブゴブジェクトから取得しているのでアクティブ状態にする
            foreach (var obj in meleeObjs)
            {
                obj.gameObject.SetActive(true);
            }

            foreach (var obj in shotObjs)
            {
                obj.gameObject.SetActive(true);
            }

            foreach (var obj in otherObjs)
            {
                obj.gameObject.SetActive(true);
            }

            foreach (var obj in options)
            {
                obj.gameObject.SetActive(true);
            }

            // All three weapon controllers are built as SP variants, which for melee selects the
            // SP_Melee category. Their constructors must run while the objects are active, between
            // the two SetActive loops.
            meleeWepPartsMng_ = new ShortWeaponPartsSyncAnimController(meleeObjs.Select(i => i.transform), true);
            shotWepPartsMng_ = new LongWeaponPartsSyncAnimController(shotObjs.Select(i => i.transform), true);
            otherWepPartsMng_ = new OtherWeaponPartsSyncAnimController(otherObjs.Select(i => i.transform), true);
            optPartsMng_ = new OptionPartsSyncAnimController(options.Select(i => i.transform), OptionPartsSyncAnimController.Category.None);

            // アクティブなオブジェクトをMngに渡した後は非アクティブに戻しておく.
            foreach (var obj in meleeObjs)
            {
                obj.gameObject.SetActive(false);
            }

            foreach (var obj in shotObjs)
            {
                obj.gameObject.SetActive(false);
            }

            foreach (var obj in otherObjs)
            {
                obj.gameObject.SetActive(false);
            }

            foreach (var obj in options)
            {
                obj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles all four controllers whatever their mode.
        /// </summary>
        public void setActiveAll(bool active)
        {
            meleeWepPartsMng_.setActive(active);
            shotWepPartsMng_.setActive(active);
            otherWepPartsMng_.setActive(active);
            optPartsMng_.setActive(active);
        }

        /// <param name="mode">どのモードでの呼び出しか.</param>
        /// <param name="isWeapon">武器か.</param>
        public void setActive(SPComboObject.TargetMode mode, bool isWeapon, bool active)
        {
            // For weapons each mode bit is tested on its own, so TARGET_ALL enables both melee and
            // shot while the Other bit is ignored. For non-weapons mode is ignored and the other
            // and option controllers are toggled together.
            if (isWeapon)
            {
                // Melee.
                if ((mode & SPComboObject.TargetMode.Melee) != 0)
                {
                    meleeWepPartsMng_.setActive(active);
                }

                // Shot.
                if ((mode & SPComboObject.TargetMode.Shot) != 0)
                {
                    shotWepPartsMng_.setActive(active);
                }
            }
            else
            {
                // Other.
                otherWepPartsMng_.setActive(active);

                // Option.
                optPartsMng_.setActive(active);
            }
        }

        /// <summary>
        /// Sends the same state name and timing to all four controllers.
        /// </summary>
        public void request(string avatarState, float transDuration, float fixedTime)
        {
            meleeWepPartsMng_.request(avatarState, transDuration, fixedTime);
            shotWepPartsMng_.request(avatarState, transDuration, fixedTime);
            otherWepPartsMng_.request(avatarState, transDuration, fixedTime);
            optPartsMng_.request(avatarState, transDuration, fixedTime);
        }

        public void clearCache()
        {
            meleeWepPartsMng_.clearAnim();
            shotWepPartsMng_.clearAnim();
            otherWepPartsMng_.clearAnim();
            optPartsMng_.clearAnim();
        }

        /// <summary>
        /// Deactivates everything before each controller resets; the melee controller's reset
        /// requests its default state and then clears its animation.
        /// </summary>
        public void reset()
        {
            setActiveAll(false);
            meleeWepPartsMng_.reset();
            shotWepPartsMng_.reset();
            otherWepPartsMng_.reset();
            optPartsMng_.reset();
        }
    }
}
