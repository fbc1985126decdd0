/*
 * Page switching for the frame UI goes through static methods that all act on one instance,
 * self_g, which create assigns only after the "FramePage" prefab finishes loading asynchronously.
 * Until then, and after destory, the void methods return early and the bool ones return false.
 * Each trans method picks a target page type, fade type, open parameters and, for most,
 * suppression modes with fallback message keys, then calls manualTrans. manualTrans checks each
 * mode and shows a warning toast for the first disabled one. Otherwise it starts a fade-out, and
 * the fade's completion callback asks the FramePage to open the page. isTrans_ stays true from the
 * start of the fade until that callback.
 */
using System;
using System.Linq;
using Common;
using Pages.Frame;
using Pages.Frame.ArmamentTop;
using Pages.Frame.GachaTop;
using Pages.Frame.QuestTop;
using Pages.Frame.HomeTop;
using UniRx;
using UnityEngine;
using CommonTransition = Common.UniversalFader.TransitionFade;

namespace Pages
{
	public class FramePageController : MonoBehaviourEx
	{
		/// <summary>
		/// Null until create's load callback has run, and again after destory.
		/// </summary>
		public static RectTransform WindowRoot
		{
			get
			{
				return self_g == null ? null : self_g.windowRoot_;
			}
		}

		public static bool IsActive
		{
			get
			{
				return self_g != null;
			}
		}
		/// <summary>
		/// True only between the start of a fade in manualTransCore and its completion callback.
		/// </summary>
		public static bool IsTrans
		{
			get
			{
				return IsActive && self_g.isTrans_;
			}
		}

		/// <summary>
		/// Returns before the prefab exists, so callers cannot rely on self_g right away. The
		/// instance is parented without keeping world position, then scale, local position and size
		/// delta are reset.
		/// </summary>
		public static void create(FramePage frameRoot, GameObject parent)
		{
			SceneResources.loadAsync<GameObject>("FramePage").Subscribe(prefab =>
			{
				GameObject obj = Instantiate(prefab);
				obj.transform.SetParent(parent.transform, false);

				RectTransform trans = obj.GetComponent<RectTransform>();
				trans.localScale = Vector3.one;
				trans.localPosition = Vector3.zero;
				trans.sizeDelta = Vector2.zero;

				self_g = obj.GetComponent<FramePageController>();
				self_g.frameRoot_ = frameRoot;
			});
		}

		/// <summary>
		/// Destroys immediately and clears self_g, so all static members fall back to their
		/// inactive results. A second call does nothing.
		/// </summary>
		public static void destory()
		{
			if (null == self_g)
			{
				return;
			}

			DestroyImmediate(self_g.gameObject);
			self_g = null;
		}

		/// <summary>
		/// Toggles the FramePage object passed to create, not this controller's own object.
		/// </summary>
		public static void visibleAll()
		{
			if (null == self_g)
			{
				return;
			}

			self_g.frameRoot_.gameObject.SetActive(true);
		}

		public static void invisibleAll()
		{
			if (null == self_g)
			{
				return;
			}

			self_g.frameRoot_.gameObject.SetActive(false);
		}

		public static void transTutorialPage()
		{
			if (null == self_g)
			{
				return;
			}

			manualTrans<TutorialPage>();
		}

		/// <summary>
		/// Skips the suppression check, so it always starts the transition once an instance exists.
		/// </summary>
		public static void transHomePage(bool isDressView = false)
		{
			if (null == self_g)
			{
				return;
			}

			// bgmが止まらないバグ対策
			Sound.Player.stopBGM();

			//容量気になったら
			Game.gcCollectAsObservable().Subscribe();

			//HPTitle非表示対策として上と同じ作り
			Common.AegisHeader.Root.Instance.setTitle();

			var openParam = new Frame.HomeTop.MainPage.MainPageOpenParam();
			openParam.isDressView = isDressView;

			manualTrans<HomeTopPage>(null, CommonTransition.Trans.Home, openParam);
		}

		/// <summary>
		/// An empty mode array means no suppression check. For example, isUpdateQuest true checks
		/// Multi, fades with Multi, opens UpdateTop and falls back to the MLT message key. False
		/// checks nothing and opens StoryTop with a Solo fade.
		/// </summary>
		public static bool transQuestPage(bool isUpdateQuest, bool recycleHistory = false)
		{
			Suppression.Mode[] spprMode = new Suppression.Mode[] { };

			if (isUpdateQuest)
			{
				spprMode = new Suppression.Mode[]
				{
					Suppression.Mode.Multi
				};
			}

			return manualTrans<QuestTopPage>(spprMode, isUpdateQuest ? CommonTransition.Trans.Multi : CommonTransition.Trans.Solo, new Frame.QuestTop.BootupPage.BootupPageOpenParam(isUpdateQuest ? Frame.QuestTop.SubPageRoot.FirstPageType.UpdateTop : Frame.QuestTop.SubPageRoot.FirstPageType.StoryTop, recycleHistory), isUpdateQuest ? "SYSTEM_MSG_SPR_QUE_MLT" : "SYSTEM_MSG_SPR_QUE_SGL");
		}

		public static bool transFestaPage(uint id)
		{
			return manualTrans<QuestTopPage>(Suppression.Mode.Festa, CommonTransition.Trans.Festa, new Frame.QuestTop.BootupPage.BootupPageOpenParam(Frame.QuestTop.SubPageRoot.FirstPageType.FestaTop, false, false, false, id), "SYSTEM_MSG_SPR_FESTA");
		}

		public static bool transPartyTopPage()
		{
			return manualTrans<PartyTopPage>(Suppression.Mode.Party, CommonTransition.Trans.Party, null, "SYSTEM_MSG_SPR_PARTY");
		}

		public static bool transHangerPage(uint charaId = 0, Frame.Hanger.MainPage.PageBackType backType = Frame.Hanger.MainPage.PageBackType.Home)
		{
			var openParam = new Frame.Hanger.MainPage.MainPageOpenParam()
			{
				charaId = charaId,
				pageBackType = backType,
			};

			return manualTrans<HangerPage>(null, CommonTransition.Trans.Hanger, openParam, "SYSTEM_MSG_SPR_HNGR");
		}

		public static bool transCharaListPage(bool isBack = false, Frame.ArmamentTop.SubPageRoot.BackPage backType = Frame.ArmamentTop.SubPageRoot.BackPage.Home)
		{
			return manualTrans<ArmamentTopPage>(Suppression.Mode.CharaList, CommonTransition.Trans.CharaList, Frame.ArmamentTop.BootupPage.BootupPageOpenParam.charaList(isBack, backType), "SYSTEM_MSG_SPR_CHARA");
		}

		public static bool transScenaListPage(uint charaId, Frame.ArmamentTop.SubPageRoot.BackPage backType = Frame.ArmamentTop.SubPageRoot.BackPage.Home)
		{
			return manualTrans<ArmamentTopPage>(Suppression.Mode.SenarioList, CommonTransition.Trans.CharaList, Frame.ArmamentTop.BootupPage.BootupPageOpenParam.scenaList(charaId, false, backType), "SYSTEM_MSG_SPR_SCENA");
		}

		public static bool transGachaPage(uint gachaId = 0, bool viaMenu = false, Frame.GachaTop.SubPageRoot.FirstPageBackType backType = Frame.GachaTop.SubPageRoot.FirstPageBackType.Home)
		{
			return manualTrans<GachaTopPage>(Suppression.Mode.Gacha, CommonTransition.Trans.Gacha, new Frame.GachaTop.MainPage.MainPageOpenParam(gachaId, viaMenu, backType), "SYSTEM_MSG_SPR_GACHA");
		}

		public static void transConfigPage()
		{
			if (self_g == null)
			{
				return;
			}

			manualTrans<ConfigPage>(null, CommonTransition.Trans.Config);
		}

		public static bool transLabPage()
		{
			return manualTrans<LaboratoryPage>(Common.Suppression.Mode.Laboratory, CommonTransition.Trans.Laboratory, new Frame.Laboratory.MainPage.MainPageOpenParam(Frame.Laboratory.SubPageRoot.FirstPageType.Top), "SYSTEM_MSG_SPR_LAB");
 		}

		/// <summary>
		/// Single-mode form: wraps the mode, and the message key when one is given, in one-element
		/// arrays.
		/// </summary>
		public static bool manualTrans<T>(Suppression.Mode spprMode, CommonTransition.Trans fadeType = CommonTransition.Trans.None, PageBase.OpenParamBase pageOpenParam = null, string spprMes = null) where T : PageBase
		{
			return manualTrans<T>(new Suppression.Mode[] { spprMode }, fadeType, pageOpenParam, spprMes == null ? null : new string[] { spprMes });
		}

		/// <summary>
		/// Repeats the one message key for every mode so spprMes[i] pairs with spprMode[i]. For
		/// example, two modes and "X" give ["X","X"].
		/// </summary>
		public static bool manualTrans<T>(Suppression.Mode[] spprMode, CommonTransition.Trans fadeType, PageBase.OpenParamBase pageOpenParam, string spprMes) where T : PageBase
		{
			return manualTrans<T>(spprMode, fadeType, pageOpenParam, spprMode == null ? null : spprMode.Select(i=> spprMes).ToArray());
		}

		/// <summary>
		/// Modes are checked in array order, and the first disabled mode stops the transition. The
		/// toast prefers the mode's own message and otherwise uses the configured string for
		/// spprMes[i], so spprMes must be at least as long as spprMode. A true result means the
		/// fade has started, not that the page has opened.
		/// </summary>
		public static bool manualTrans<T>(Suppression.Mode[] spprMode = null, CommonTransition.Trans fadeType = CommonTransition.Trans.None, PageBase.OpenParamBase pageOpenParam = null, string[] spprMes = null) where T : PageBase
		{
			if (null == self_g)
			{
				return false;
			}
			if (spprMode != null)
			{

				for (int i = 0; i < spprMode.Length; ++i)
				{
					if (Suppression.Instance.isEnable(spprMode[i]))
					{
						continue;
					}
					if (spprMes != null)
					{
						Common.Toast.Root.show(Common.Toast.Mode.Warning, Suppression.Instance.getParam(spprMode[i])?.Message ?? Configs.getMessageStr(spprMes[i]));
					}
					return false;
				}
			}
			self_g.manualTransCore<T>(fadeType, pageOpenParam);

			return true;

		}

		/// <summary>
		/// With an instance present, it only calls Diagnostics.Error.stop with an empty string and
		/// starts no transition.
		/// </summary>
		public static void toInviteRoomTrans()
		{
			if (null == self_g)
			{
				return;
			}

			Diagnostics.Error.stop(string.Empty);
		}

		/// <summary>
		/// The page switch is deferred to the fade-out callback. The conceal foreground is turned
		/// off and isTrans_ is cleared before FramePage.trans is called.
		/// </summary>
		private void manualTransCore<T>(CommonTransition.Trans fadeType = CommonTransition.Trans.None, PageBase.OpenParamBase pageOpenParam = null) where T : PageBase
		{
			isTrans_ = true;

			Common.UniversalFader.TransitionFade.Instance.fadeOut(fadeType, () => 
			{
				Foreground.Instance.setConcealActive(false);

				isTrans_ = false;

				frameRoot_.trans<T>(false, pageOpenParam);
			});
		}

		// ********************************************************************
		// implement
		private static FramePageController self_g = null;

		[SerializeField] private RectTransform windowRoot_ = null;

		private bool isTrans_ = false;
		/// <summary>
		/// Set by create right after instantiation.
		/// </summary>
		private FramePage frameRoot_ = null;
	}

}
