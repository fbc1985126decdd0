/*
 * Thin wrapper that assigns the given material or sprite straight to its serialized image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI
{
	public class UIStatusIcon : MonoBehaviourEx {

		//----- params -----
		[SerializeField]
		UI.UIImageEx img_;

		//----- method -----
		public void setMaterial(Material mat) {
			img_.material = mat;
		}

		public void setSprite(Sprite sp) {
			img_.sprite = sp;
		}

	}
}
