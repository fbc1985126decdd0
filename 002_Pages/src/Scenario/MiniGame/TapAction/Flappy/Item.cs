/*
 * Moves a collectible along with the scroll and removes it on contact. A collision with an object
 * on the MiniGame layer hides the item and adds the score from its data asset to UICtrl.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 自身が所属するグループが誰かと衝突すると透明に戻る
	/// </summary>
	public class Item : MonoBehaviourEx
	{
        [SerializeField]
		private Data.Item data_ = null;

		private Data.Item.Info info_;
        private uint score_ = 0;

		public void reset(float x, Data.Item.Info info)
		{
			info_ = info;
            // Keeps the current z; x comes from the caller and the height comes from the info
            // entry.
            transform.localPosition = new Vector3(x, info_.height, transform.localPosition.z);
		}

		public void update(float speed)
		{
			// Moves by speed per call in world space, without scaling by frame time.
			transform.position += new Vector3(speed, 0, 0);
		}

		public void setPosition(UnityEngine.Vector3 pos)
		{
            transform.localPosition = pos;
		}

		public void setActive(bool b)
		{
            gameObject.SetActive(b);
		}

		public bool isInvisible()
		{
            var renderRect = Body.Instance.RenderRect;
            var pos = transform.localPosition;
            // True once the item is half a unit past the left edge, for example at x of -2.3 or
            // less when the edge is at -1.8.
            if((pos.x + 0.5f) <= renderRect.xMin)
            {
                return true;
            }
            return false;
		}

        private void OnCollisionEnter(UnityEngine.Collision col)
        {
            string layerName = UnityEngine.LayerMask.LayerToName(col.gameObject.layer);
			if(layerName == "MiniGame")
			{
				// The item is hidden before scoring, so a later setActive(true) is needed to use
				// it again.
				setActive(false);
				UICtrl.addScore(data_.score);
			}
        }
	}
}
