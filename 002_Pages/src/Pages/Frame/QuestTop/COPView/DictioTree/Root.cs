/*
 * Overlays pop-up elements on map pins and toggles them on taps. show pairs each pin with a pooled
 * element keyed by the CRC32 of the pin id, and hide releases them. update, called from outside,
 * moves each element to its pin's screen position. It hides elements whose pin is outside the
 * camera viewport and opens or closes elements on short taps. Tap input is fed only while the view
 * is visible and the pointer is inside its area. At most one sound plays per update, with open
 * taking precedence over close.
 */
using System.Collections.Generic;
using PMath;
using UI;
using UnityEngine;
using Common.UI;

namespace Pages
{
	namespace Frame.QuestTop.COPView.DictioTree {
		public class Root : MonoBehaviourEx {
			/// <summary>
			/// Pairs a pin's transform with the pooled element drawn for it.
			/// </summary>
			private class PinPack {
				public Transform pinTrans;
				public TreeElemPool.IElemPack elem;
			}
			
			[SerializeField] private TreeElemPool elemPool_;
			[SerializeField] private RichLoopAnim showAnim_;
			[SerializeField] private RichLoopAnim hideAnim_;
			[SerializeField] private UIGraphicPointerInsideChecker ptrInsideChecker_;

			[SerializeField] string showSeName_ = "button_positive";
			[SerializeField] string hideSeName_ = "button_close";

			List<PinPack> pinPacks_ = new List<PinPack>();

			/// <summary>
			/// Created on the first show from the pool's RectTransform; it converts screen points
			/// into that rect's local space.
			/// </summary>
			RectTransTransformer rtt_;

			public bool Visible { get; private set; }
			InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);

			Camera camera_;
			/// <summary>
			/// 表示
			/// </summary>
			public void show(Map map, Camera camera) {
				Visible = true;
				hideAnim_.enabled = false;
				showAnim_.enabled = true;

				camera_ = camera;

				// Releasing the old packs first keeps a repeated show from leaving elements pooled
				// out twice.
				removeAll();
				foreach(var pin in map.PinList) {
					pinPacks_.Add(new PinPack { 
							pinTrans = pin.transform, 
							elem = elemPool_.get(CRC32.compute(pin.id))
							});
				}
				if (rtt_ == null) {
					rtt_ = new RectTransTransformer(elemPool_.rectTransform);
				}
			}

			/// <summary>
			/// 非表示
			/// </summary>
			public void hide() {
				Visible = false;
				showAnim_.enabled = false;
				hideAnim_.enabled = true;

				removeAll();
			}

			public void update() {
				fingerInput_.update(Visible && ptrInsideChecker_.IsPointerInsideLast);
				// A destroyed camera compares false in Unity, so update stops positioning elements
				// once it is gone.
				if (!camera_ || !camera_.gameObject)
					return;
				
				var lt = fingerInput_.LastTappedParam;
				var isClick = fingerInput_.IsLastTapped && lt.isShortTap;

				bool noTapped = true;
				bool openFlag = false;
				bool closeFlag = false;
				
				foreach (var pack in pinPacks_) {
					var worldPos = camera_.WorldToScreenPoint(pack.pinTrans.position);

					//ポップアップ類をキャンバス内のUI座標で集計し直す
					var screenPos = rtt_.screenToLocal(worldPos);
					
					var elem = pack.elem.Body;
					elem.rectTransform.localPosition = screenPos;

					// Viewport offset in pixels: pixelWidth / rect.width gives the full width. For
					// example, 960 / 0.5 * 0.5 = 960.
					float startX =  camera_.pixelWidth / camera_.rect.width * camera_.rect.x;
					float startY =  camera_.pixelHeight / camera_.rect.height * camera_.rect.y;
					
					if (elem.Visible) {
						if (worldPos.y < startY || startY + camera_.pixelHeight < worldPos.y
						                        || worldPos.x < startX || startX + camera_.pixelWidth < worldPos.x) {
							elem.hide();
						}
					}
					
					// On a short tap, the first hidden element under the pointer opens, and every
					// visible element closes, including one tapped while already open.
					if (isClick) {
						if (noTapped && elem.IsPointerInside && !elem.Visible) {
							noTapped = false;
							elem.show();
							openFlag = true;
						}
						else if (elem.Visible) {
							elem.hide();
							closeFlag = true;
						}
					}
				}

				if (openFlag) {
					Sound.Player.playSE(showSeName_);
				}
				else if (closeFlag) {
					Sound.Player.playSE(hideSeName_);
				}
			}
			
			/// <summary>
			/// Returns every element to the pool, then empties the list.
			/// </summary>
			void removeAll() {
				foreach (var pac in pinPacks_) {
					pac.elem.release();
				}
				pinPacks_.Clear();
			}
		}
	}
}
