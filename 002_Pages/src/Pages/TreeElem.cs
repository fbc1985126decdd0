/*
 * Pop-up element that shows the name and short description for an id, and switches between hidden,
 * fade-in and fade-out animations. Visible tracks the last requested state.
 */
using Common;
using UI;
using UnityEngine;

namespace Pages
{
	namespace Frame.QuestTop.COPView.DictioTree {

		public class TreeElem : MonoBehaviourEx {
			[SerializeField] UITextEx title_;
			[SerializeField] UITextEx desc_;
			[SerializeField] UIGraphicPointerInsideChecker ptrInsideChecker_;
			[SerializeField] Animator anim_;
			
			public bool Visible { get; private set; }
			public bool IsPointerInside {
				get{ return ptrInsideChecker_.IsPointerInsideLast; }
			}

			uint id_;

			public void reset(uint id) {
				id_ = id;
				var res = Singleton<Dictio_DataTableAccessor>.Instance;
				// With id 0 the texts keep their old contents, but the element is still reset to
				// hidden.
				if (id_ != 0) {
					title_.text = Configs.getMessageStr(res.getName(id));
					desc_.text = Configs.getMessageStr(res.getShortDesc(id));

					//マージンを読み取るために一時的にOverflowを切る
					desc_.horizontalOverflow = HorizontalWrapMode.Overflow;
					desc_.forceFitRect(true, true);
					desc_.horizontalOverflow = HorizontalWrapMode.Wrap;
				}

				// Plays from time 0 on layer 0, so any fade in progress is cut off.
				anim_.Play(AnimNHash.Hidden, 0, 0f);
				Visible = false;
			}

			public void show() {
				// Visible changes at once, not when the animation finishes.
				anim_.Play(AnimNHash.FadeIn, 0, 0f);
				Visible = true;
			}
			
			public void hide() {
				anim_.Play(AnimNHash.FadeOut, 0, 0f);
				Visible = false;
			}
		}

	}
}
