/*
 * Shows tutorial tip images in a fullscreen paging window. Handler decides whether a tip should
 * open and, after a short delay, opens Body. Body loads the pages for a tips id from the tips
 * table. The next and previous buttons are shown depending on scroll position, and the close
 * button appears once the last page has been reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Common
{
	namespace TutorialTipsWin
	{
		[AddComponentMenu("Common/TutorialTipsWin/TipsWin")]
		public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
		{
			[SerializeField]
			private global::UI.UITextEx title_;
			[SerializeField]
			private global::UI.UIButtonEx toNextButton_;
			[SerializeField]
			private global::UI.UIButtonEx toPrevButton_;
			[SerializeField]
			private Holder.ScrollHolder holder_;
			[SerializeField]
			private global::UI.UIButtonEx closeBtn_;
			[SerializeField]
			private InputSystem.SystemButtonListener buttonListener_;
			private bool closeEnable_ = false;

			///----------------------------------------------------------------------
			public static Common.FullscreenWindow.RootFrame show
			(
				TexClusterForImage.ManagerRoot texClusterManager,
				uint tId,
				System.Action<Common.FullscreenWindow.BodyBase> onClose = null
			)
			{
				// Opens the "TutorialTipsWindow" layout with the tips title text, and configures
				// the body through setup.
				return showCore("TutorialTipsWindow", Configs.getMessageStr("SYSTEM_MSG_TUTO_TIPSWIN_TTL"), null, (body, _) =>
				{
					body.setup(texClusterManager, tId);
				}, onClose, false);
			}
			private void setup(TexClusterForImage.ManagerRoot texManager, uint tId)
			{
				buttonListener_.setForceDisabled(false);
				closeBtn_.gameObject.SetActive(false);
				///----------------------------------------------------------------
				toNextButton_.onClick.AddListener(() =>
				{
					holder_.snapPrev(false);
				});
				toPrevButton_.onClick.AddListener(() =>
				{
					holder_.snapNext(false);
				});
				holder_.setup(texManager, null);
				holder_.setVisibleImage(true);
				title_.text = string.Empty;
				///----------------------------------------------------------------
				var tipsTbl = Singleton<Tutorial_TipsTableAccessor>.Instance;
				var sprites = tipsTbl.getTexName(tId);
				foreach (var i in sprites)
				{
					// Each page is pushed to the front, so the pages end up in the reverse of the
					// table's order.
					holder_.pushFront(new Holder.ElemInfo(i));
				}
				// The view starts at position 1. Update then shows the next button, hides the prev
				// button, and keeps close hidden.
				holder_.resetViewPos(1);
				///----------------------------------------------------------------
				closeBtn_.onClick.AddListener(() =>
				{
					parent_.close();
				});
			}

			protected override void Update()
			{
				// Skips work until the window frame has attached this body.
				if (Parent?.Body == null)
				{
					return;
				}
				base.Update();
				// A single page needs no navigation, so close is enabled immediately.
				if (holder_.ElemNum == 1)
				{
					toNextButton_.gameObject.SetActive(false);
					toPrevButton_.gameObject.SetActive(false);
					closeEnable_ = true;
				}
				else
				{
					toNextButton_.gameObject.SetActive(holder_.ViewPos >= 0.01f);
					toPrevButton_.gameObject.SetActive(holder_.ViewPos <= 0.99f);
					if (closeEnable_ == false)
					{
						// Once the view reaches 0.01 or below, close stays enabled even if the
						// player scrolls back.
						closeEnable_ = holder_.ViewPos <= 0.01f;
					}
				}
				///--------------------------------------------------------------
				closeBtn_.gameObject.SetActive(closeEnable_);
				// The system button listener is force-disabled while close is enabled.
				buttonListener_.setForceDisabled(closeEnable_);
			}
		}
		///----------------------------------------------------------------------
		[AddComponentMenu("Common/TutorialTipsWin/TutorialTipsHandler")]
		public sealed class Handler : MonoBehaviourEx
		{
			[SerializeField]
			private string tutorialTipsId_;
			///----------------------------------------------------------------------
			public static IDisposable tryOpen(string tutoTipsId, System.Action onComplete = null)
			{
				return tryOpen(PMath.CRC32.compute(tutoTipsId), onComplete);
			}
			public static IDisposable tryOpen(uint tutoTipsId, System.Action onComplete = null)
			{
				// Returns null and calls onComplete at once in three cases: the main tutorial
				// still has a next step, the tip's flag is already finished, or the tip has no
				// images. Only the remaining path returns a handle.
				var td = UserStatus.Instance.tutorialData;
				if (td.CurMainProg.Next != null)
				{
					onComplete?.Invoke();
					return null;
				}
				var tbl = Singleton<Tutorial_TipsTableAccessor>.Instance;
				var tutoFlgId = tbl.getTutorialFlagId(tutoTipsId);
				// A flag id of 0 skips the finished check, so such a tip opens on every call.
				if ((tutoFlgId != 0) &&
					(td.isFinishedFlag(tutoFlgId)))
				{
					onComplete?.Invoke();
					return null;
				}
				var texNum = tbl.getTexName(tutoTipsId)?.Count;
				if ((texNum ?? 0) == 0)
				{
					onComplete?.Invoke();
					return null;
				}
				// A Clear loading effect covers a 1-second delay before the window opens. It is
				// cleared when the timer fires or when the stream stops.
				var sd = new SerialDisposable();
				sd.Disposable = LoadingEffect.play(LoadingEffect.Type.Clear);
				return Observable.Timer(TimeSpan.FromSeconds(1)).Do(_ => sd.Disposable = null)
					.fookStopStream(() => sd.Disposable = null)
					.Subscribe(_ =>
				{
					Body.show(Game.TexManager, tutoTipsId, b =>
					{
						// The flag is marked finished only when the window closes, so a tip that
						// is never opened stays pending.
						td.finishFlag(tutoFlgId);
						onComplete?.Invoke();
					});
				});
			}
			private void Start()
			{
				// The serialized id is hashed with CRC32. Binding the handle to this GameObject
				// means that destroying it within the 1-second delay cancels the open.
				var hdl = tryOpen(tutorialTipsId_);
				if (hdl == null) { return; }
				///------------------------------------------------------------------
				hdl.AddTo(gameObject);
			}
		}
	}
}
