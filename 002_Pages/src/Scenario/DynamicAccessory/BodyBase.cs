/*
 * Drives the animators under this object from the dynamic accessory table and tints its renderers.
 * action looks up the parameter name, value and type lists for DynamicAccessoryId and applies
 * entry actionIdx to every child animator, inactive ones included. setAlpha and setAmbientColor
 * change the material of every child renderer.
 */
using UnityEngine;

namespace Scenario.DynamicAccessory
{
    /// <summary>
    /// An accessory that follows a body part. Its actions set the animator parameter that the
    /// accessory table gives for each action index.
    /// </summary>
    public class BodyBase : MonoBehaviour
    {
        public uint DynamicAccessoryId { get; set; }

        public void action(int actionIdx)
        {
            var tbl = Singleton<Dynamic_AccessoryTableAccessor>.Instance;
            var names = tbl.getAnimParamName(DynamicAccessoryId);
            // Only the name list is checked against actionIdx; the value and type lists are
            // indexed with the same actionIdx, so the three lists must line up.
            if (null == names || actionIdx >= names.Count)
            {
                return;
            }
            var name = names[actionIdx];
            var value = tbl.getAnimParamValue(DynamicAccessoryId)[actionIdx];
            foreach (var animator in GetComponentsInChildren<Animator>(true))
            {
                // 0: trigger, 1: bool, 2: int, 3: float.
                switch (tbl.getAnimParamType(DynamicAccessoryId)[actionIdx])
                {
                    // Any type outside 1 to 3 falls to the trigger case. For bool, any nonzero
                    // value means true, and for int the float is truncated, so 2.9 sets 2.
                    case 1: animator.SetBool(name, value != 0); break;
                    case 2: animator.SetInteger(name, (int)value); break;
                    case 3: animator.SetFloat(name, value); break;
                    default: animator.SetTrigger(name); break;
                }
            }
        }

        public void setAlpha(float alpha)
        {
            foreach (var r in GetComponentsInChildren<Renderer>(true))
            {
                // Renderer.material gives each renderer its own material instance, so other
                // objects that share the original material keep their color.
                var c = r.material.color;
                r.material.color = new Color(c.r, c.g, c.b, alpha);
            }
        }

        public void setAmbientColor(Color color)
        {
            foreach (var r in GetComponentsInChildren<Renderer>(true))
            {
                r.material.SetColor("_AmbientColor", color);
            }
        }
    }
}
