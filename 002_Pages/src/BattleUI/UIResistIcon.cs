/*
 * UIResistIcon shows one of three sprites for a Resist.Type and hides itself when no sprite
 * applies. UIResistIconCtrl turns a float into a type through Resist.getType and passes it to the
 * icon at an index. It can also switch every icon off.
 */
using System;
using UnityEngine;


namespace BattleUI
{
	public class UIResistIcon : MonoBehaviourEx {

		[SerializeField]
		UI.UIImageEx img_;

		[SerializeField]
		Sprite weak_;
		[SerializeField]
		Sprite normal_;
		[SerializeField]
		Sprite strong_;

		public void set(Resist.Type type) {
			// With no image assigned, the call changes neither the sprite nor the visibility.
			if (img_ == null) {
				return;
			}
			Sprite sp = getSprite(type);
			img_.sprite = sp;
			if (sp == null) {
				this.gameObject.SetActive(false);
			}
			else {
				this.gameObject.SetActive(true);
			}
		}

		public void off() {
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Any other type, or an unassigned sprite field, returns null, which hides the icon.
		/// </summary>
		Sprite getSprite(Resist.Type type) {
			switch (type) {
				case Resist.Type.Weakness:
					return weak_;
				case Resist.Type.Normal:
					return normal_;
				case Resist.Type.Tolerance:
					return strong_;
			}
			return null;
		}
	}



	[Serializable]
	public class UIResistIconCtrl {

		[SerializeField]
		UIResistIcon[] icons_;

		public void set(int index, float val) {
			// An index at or past the end of the array is ignored.
			if (icons_.Length <= index) {
				return;
			}
			set(icons_[index], val);
		}

		public void clear() {
			if (icons_ == null) {
				return;
			}
			for( int i = 0; i < icons_.Length; ++i ) {
				icons_[i].off();
			}
		}

		void set(UIResistIcon icon, float val) {
			Resist.Type type = Resist.getType(val);
			icon.set(type);
		}
	}
}
