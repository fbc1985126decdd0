/*
 * Displays one parameter as a value plus a change, in one of two styles chosen on each call to
 * setup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TexClusterForImage;
namespace Common
{
namespace LvUpUpgWindow
{
    [AddComponentMenu("Common/LvUpUpgWindow/ParamInfo")]
    public class ParamInfo : MonoBehaviourEx
    {
        [SerializeField]
        private global::UI.NumericText.CountUpFx value_ = null;
        [SerializeField]
        private global::UI.NumericText.CountUpFx variation_ = null;
        [SerializeField]
        private global::UI.UIImageEx varAddIcon_ = null;
        [SerializeField]
        private global::UI.UIImageEx varUpIcon_ = null;
        [SerializeField]
        private global::UI.UITextEx preParen_ = null;
        [SerializeField]
        private global::UI.UITextEx followParen_ = null;
        /// <summary>
        /// With isAdd, the add icon shows and there are no parentheses. Otherwise the up icon
        /// shows, along with the parentheses when they are assigned. The change's second
        /// setTargetValue argument flips with isAdd.
        /// </summary>
        public void setup(long value, long variation, bool isAdd)
        {
            value_.setTargetValue(value, true);
            variation_.setTargetValue(variation, !isAdd);
            varAddIcon_.gameObject.SetActive(isAdd);
            varUpIcon_.gameObject.SetActive(!isAdd);
            // The parentheses are optional references and are skipped when unassigned.
            if(preParen_!=null){
                preParen_.gameObject.SetActive(!isAdd);
            }
            if(followParen_!=null){
                followParen_.gameObject.SetActive(!isAdd);
            }
        }
        /// <summary>
        /// Only the main value is recolored; the change keeps its color.
        /// </summary>
        public void setValueColor(Color col){
            value_.setColor(col);
        }
    }
}
}
