/*
 * Melee-weapon variant of the part sync controller that also drives the WeaponAnimEventReceiver
 * components on its targets. Both constructors pick the SP_Melee or Melee category from isSP,
 * collect the receivers found on the targets and call setup on each of them once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Common.Avatar
{
    public sealed class ShortWeaponPartsSyncAnimController : WeaponPartsSyncAnimController
    {
        WeaponAnimEventReceiver[] receivers_;

        public ShortWeaponPartsSyncAnimController(AvatarAssetsCache.AttachmentParts targetParts, bool isSP)
            : base(targetParts.ChildrenPrefab, isSP ? Category.SP_Melee : Category.Melee)
        {
            receivers_ = targetParts.ChildrenPrefab.Select(i => i.gameObject.GetComponent<WeaponAnimEventReceiver>()).Where(i => i != null).ToArray();
            foreach (var receiver in receivers_)
            {
                receiver.setup();
            }
        }
        public ShortWeaponPartsSyncAnimController(IEnumerable<Transform> targets, bool isSP)
            : base(targets, isSP ? Category.SP_Melee : Category.Melee)
        {
            // targets is passed to the base and then enumerated again here, so it is read twice;
            // targets without a receiver are dropped.
            receivers_ = targets.Select(i => i.gameObject.GetComponent<WeaponAnimEventReceiver>()).Where(i => i != null).ToArray();
            foreach (var receiver in receivers_)
            {
                receiver.setup();
            }
        }

        public override void reset()
        {
            request("default", 0, 0);
            clearAnim();
        }

        /// <summary>
        /// Every receiver gets event_parentReturn on each animation change, and stateHash is not
        /// inspected.
        /// </summary>
        protected override void triggerAnimChange(int stateHash)
        {
            foreach (var receiver in receivers_)
            {
                receiver.event_parentReturn();
            }
        }
    }
}
