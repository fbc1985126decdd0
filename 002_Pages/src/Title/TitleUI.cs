/*
 * Runs the title screen UI. `setup` loads message strings, shows the version, builds the curtain
 * fader and the indicator blink repeater, and picks the account or inquiry button. `start` enables
 * tap-to-continue and the cache-clear, account and inquiry handlers. `end` removes those handlers
 * and stops input. `Update` handles taps, advances the fader and repeater, and quits on the mobile
 * back key. `isEnableDialog_` blocks taps while a dialog is open, and `closeCache_` is the shared
 * close step that hides the curtain and restores the indicator.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Config;
using Common;
using UIGraphicPointerInsideChecker = UI.UIGraphicPointerInsideChecker;
using UIFlipButton = UI.UIFlipButton;
using UniRx;

namespace Title
{
public sealed class TitleUI : MonoBehaviourEx
{
	[SerializeField]
	RectTransform bgParent_;
	[SerializeField]
	UI.UITextEx verShadowLbl_;
	[SerializeField]
	UI.UITextEx verLbl_;
	[SerializeField]
	UIGraphicPointerInsideChecker nextArea_;
	[SerializeField]
	CanvasGroup indicator_;
	[SerializeField]
	GameObject indicatorGo_;
	[SerializeField]
	UIFlipButton cacheClearBtn_;
	[SerializeField]
	UIFlipButton accountBtn_;
	[SerializeField]
	UIFlipButton inquiryBtn_;
	[SerializeField]
	RectTransform dialogRoot_;
	[SerializeField]
	CanvasGroup curtain_;
	[SerializeField]
	private InputSystem.SystemButtonListener sysBtnListener_;

	InputSystem.FingerInput input_ = new InputSystem.FingerInput(false);
	/// <summary>
	/// While true, `Update` ignores taps so a dialog cannot trigger the scene transition
	/// underneath.
	/// </summary>
	bool isEnableDialog_ = false;

	/// <summary>
	/// Used as the repeater's initial count and as the amount `addCycle` removes when a dialog
	/// opens and adds back in `closeCache_`.
	/// </summary>
	const int CYCLE = 100000000;
	RectTransform bgTrans_ = null;

	Action toNext_ = null;
	Sub.UI.FaderBase curtainFader_ = null;
	Sub.ActionRepeater repeater_ = null;

	string cacheClearTitle_;
	string cacheClearDesc_;
	string cacheClearConfirm_;

	string optionClearTitle_;
	string optionClearDesc_;
	string optionClearConfirm_;

	string applicationQuit_;

	string dialogTitleWarn_;
	string dialogTitleCheck_;
	string dialogRunMailer_;

	string notificationWarning_;

	public void setup(Action toNext)
	{
		// Line breaks are stripped so the label stays on one line, e.g. "1.2.3\r\n" becomes
		// "VER.1.2.3".
		var verNumber = AppInfo.Version.Replace("\r", string.Empty).Replace("\n", string.Empty);
		verShadowLbl_.text = verLbl_.text = string.Format("VER.{0}", verNumber);

		var messageTbl = Singleton<PregameMessageTableAccessor>.Instance;
		cacheClearTitle_ = messageTbl.getMessage("TITLE_CACHE_CLEAR_TITLE");
		cacheClearDesc_ = messageTbl.getMessage("TITLE_CACHE_CLEAR_DESC");
		cacheClearConfirm_ = messageTbl.getMessage("TITLE_CACHE_CLEAR_CONFIRM");

		optionClearTitle_ = messageTbl.getMessage("TITLE_OPTION_CLEAR_TITLE");
		optionClearDesc_ = messageTbl.getMessage("TITLE_OPTION_CLEAR_DESC");
		optionClearConfirm_ = messageTbl.getMessage("TITLE_OPTION_CLEAR_CONFIRM");

		applicationQuit_ = messageTbl.getMessage("TITLE_TOP_APPLICATION_QUIT");

		dialogTitleWarn_ = messageTbl.getMessage("PREGAME_DIALOG_TITLE_WARNING");
		dialogTitleCheck_ = messageTbl.getMessage("PREGAME_DIALOG_TITLE_CHECK");
		dialogRunMailer_ = messageTbl.getMessage("TITLE_MIGRATE_INQUIRY_RUN_MAILER");

		notificationWarning_ = messageTbl.getMessage("TITLE_NOTIFICATION_WARNING_ANDROID");

		toNext_ = toNext;

		// The first callback sets the curtain alpha straight from visibility. The second drives it
		// from 1 to 0 as the rate rises, and the third from 0 to 1. The last makes it fully
		// opaque.
		curtainFader_ = new Sub.UI.FaderBase(
		(flag) => {
			curtain_.alpha = !flag ? 0.0f : 1.0f;
		} ,
		(rate, flag) => {
			curtain_.alpha = 1.0f - rate;
		} ,
		(rate, flag) => {
			curtain_.alpha = rate;
		} ,
		() => {
		} ,
		() => {
			curtain_.alpha = 1.0f;
		}
		);

		// The indicator blinks in three phases: fade in over 1.0, fade out over 0.6, hidden for
		// 0.3. The following `update(1.0f)` advances by exactly the first phase's length.
		repeater_ = new Sub.ActionRepeater(
			CYCLE,
			new Sub.ActionRepeater.Param[] {
				new Sub.ActionRepeater.Param(1.0f, (rate) => {
					indicator_.alpha = rate;
				} ),
				new Sub.ActionRepeater.Param(0.6f, (rate) => {
					indicator_.alpha = 1.0f - rate;
				} ),
				new Sub.ActionRepeater.Param(0.3f, (rate) => {
					indicator_.alpha = 0.0f;
				} )
			} );
		repeater_.update(1.0f);

		var session = ServiceLocator<SessionKeeper>.Instance;
		// Not migratable: the account button is hidden and the inquiry button shown. Migratable:
		// the inquiry button is hidden and the account button keeps its prefab state.
		if (!session.IsMigratable)
		{
			accountBtn_.gameObject.SetActive(false);
			inquiryBtn_.gameObject.SetActive(true);
		}
		else
		{
			inquiryBtn_.gameObject.SetActive(false);
		}

	}

	bool isStart_ = false;
	float deltaTime_ = 0.0f;
	/// <summary>
	/// Stays null until `start`; `processTerms` checks it for null before calling.
	/// </summary>
	Func<bool> closeCache_ = null;

	public void start()
	{
		isStart_ = true;
		if(!indicatorGo_.activeSelf)
		{
			indicatorGo_.SetActive(true);
		}

		closeCache_ =
		() => {
			curtainFader_.setVisible(false);
			repeater_.addCycle(CYCLE);
			isEnableDialog_ = false;
			return true;
		};

		var optionClose =
		new Func<bool>(
		() => {
			closeCache_();
			return true;
		} );

		// Opens the option-reset prompt. Yes deletes all options, sets them up again and shows a
		// confirmation whose callbacks close everything; the other two answers close directly.
		Func<bool> optopnClearFunc =
		new Func<bool>(
		()=> {
			isEnableDialog_ = true;
			ResourcesSimpleDialog.createYesNo(dialogRoot_, optionClearTitle_, optionClearDesc_, false,
			((d) => {
				Config.OptionParameters.deleteAll();
				Singleton<Config.OptionParameters>.Instance.setup();
				ResourcesSimpleDialog.createOk(dialogRoot_, dialogTitleCheck_, optionClearConfirm_, false,
				(d2) => {
					return optionClose();
				} ,
				(d2) => {
					return optionClose();
				} );
				return true;
			} ),
			((d) => closeCache_()),
			((d) => closeCache_()) );
			return true;
		} );

		cacheClearBtn_.onClick.AddListener(() =>
		{
			isEnableDialog_ = true;
			curtainFader_.setVisible(true);
			ResourcesSound.playSe("positive");
			repeater_.addCycle(-CYCLE);
			// Yes uninstalls under a loading effect, waits 0.5 seconds, then confirms, and the
			// confirmation leads into the option-reset prompt. No also goes to that prompt, so
			// option reset is offered either way; the third callback just closes.
			ResourcesSimpleDialog.createYesNo(dialogRoot_, cacheClearTitle_, cacheClearDesc_, false,
				((d) => {
					var dispose = LoadingEffect.play(LoadingEffect.Type.Loading);
					Install.uninstallAsync().Delay(TimeSpan.FromSeconds(0.5)).
						Subscribe(_=> {
							dispose.Dispose();
							ResourcesSimpleDialog.createOk(dialogRoot_, dialogTitleCheck_, cacheClearConfirm_, false,
							(d2) => {
								return optopnClearFunc();
							} ,
							(d2) => {
								return optopnClearFunc();
							} );
						} );
					return true;
				} ),
				((d) => optopnClearFunc()),
				((d) => closeCache_()) );
		} );

		accountBtn_.onClick.AddListener(() => {
			isEnableDialog_ = true;
			curtainFader_.setVisible(true);
			ResourcesSound.playSe("positive");
			repeater_.addCycle(-CYCLE);

			// The account menu gets a close step, a callback that hides the account button, and
			// `processTerms` for showing the terms again.
			AccountMenuWindow.create(dialogRoot_,
				()=>{
					closeCache_();
				} ,
				()=>{
					accountBtn_.gameObject.SetActive(false);
				},
				processTerms);
		} );

        inquiryBtn_.onClick.AddListener(() =>
        {
            isEnableDialog_ = true;
            ResourcesSound.playSe("positive");
            // Yes opens the mailer and re-enables taps directly; No goes through `closeCache_`.
            ResourcesSimpleDialog.createYesNo(dialogRoot_, dialogTitleWarn_, dialogRunMailer_, false,
                    (_) => {
                        runInquiryMailer();
                        isEnableDialog_ = false;
                        return true;
                    },
                    (_) => closeCache_()
                );
        });

	}

	public void end()
	{
		// `start` adds listeners on each call, so `end` has to run before another `start` to avoid
		// duplicate handlers.
		cacheClearBtn_.onClick.RemoveAllListeners();
		accountBtn_.onClick.RemoveAllListeners();
		inquiryBtn_.onClick.RemoveAllListeners();
		isStart_ = false;
	}

	public void setBG(GameObject bgPrefab)
	{
		// The old background is destroyed first. A null prefab, or one without a `RectTransform`,
		// is replaced by the grey placeholder, so `bgTrans_` is set on every path.
		if(bgTrans_ != null)
		{
			Destroy(bgTrans_.gameObject);
		}

		if(bgPrefab == null)
		{
			createDummy();
			return;
		}
		var go = (GameObject)Instantiate(bgPrefab, bgParent_);
		bgTrans_ = go.GetComponent<RectTransform>();
		if(bgTrans_ == null)
		{
			Destroy(go);
			createDummy();
			return;
		}
	}

	/// <summary>
	/// Shows the curtain before the window. On disagreement it runs the cancel callback, then
	/// `closeCache_` if `start` has run, to hide the curtain.
	/// </summary>
	public void processTerms(Action isAgreeCallback, Action isCancelCallback = null)
	{
		curtainFader_.setVisible(true);
		repeater_.addCycle(-CYCLE);
		TermsWindow.create(dialogRoot_,
		(isAgree) => {
			if(isAgree)
			{
				if(isAgreeCallback != null)isAgreeCallback();
			}
			else
			{
				if(isCancelCallback != null)isCancelCallback();
				if(closeCache_ != null)
				{
					closeCache_();
				}
			}
		} );
	}

	public void createNotificationWarning(Action ac)
	{
		ResourcesSimpleDialog.createOk(dialogRoot_, dialogTitleWarn_, notificationWarning_, false,
			(_) => {
				// Either answer runs the action after 0.5 seconds. `AddTo` ties the timer to the
				// dialog root, so destroying it cancels the pending call.
				Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(__ =>
					ac?.Invoke()
				).AddTo(dialogRoot_.gameObject);
				return true;
			},
			(_) => {
				Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(__ =>
					ac?.Invoke()
				).AddTo(dialogRoot_.gameObject);
				return true;
			} );
	}

	void Update()
	{
		if(!isStart_)
		{
			return;
		}

		input_.update(nextArea_.IsPointerInside);
		// Only a short tap inside the next area counts, and only when no dialog is open.
		if(input_.IsLastTapped && !isEnableDialog_)
		{
			var p = input_.LastTappedParam;
			if(p.isShortTap && toNext_ != null)
			{
				toNext_();
			}
		}

		const float multi = 2.0f;
		// The same step feeds the fader and the repeater. The blink begins only after the
		// accumulated step exceeds 1.2; until then the steps are only summed.
		var dt = Timer.Statics.fixedDeltaT(multi);
		if(curtainFader_ != null)
		{
			curtainFader_.update(dt);
		}
		if(deltaTime_ > 1.2f)
		{
			if(repeater_ != null)
			{
				repeater_.update(dt);
			}
		}
		else
		{
			deltaTime_ += dt;
		}

		// The back key quits only on Android and iPhone, and is checked even while a dialog is
		// open.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (sysBtnListener_.IsEscapeKeyTapped(false))
			{
				Native.applicationQuit();
			}
		}
	}

	void createDummy()
	{
		// The placeholder stretches to the parent through 0..1 anchors and shows a mid-grey image.
		var go = new GameObject("failed");
		bgTrans_ = go.AddComponent<RectTransform>();
		bgTrans_.SetParent(bgParent_, false);
		bgTrans_.anchoredPosition = Vector2.zero;
		bgTrans_.anchorMin = Vector2.zero;
		bgTrans_.anchorMax = Vector2.one;
		var img = go.AddComponent<UIImageEx>();
		img.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}

	void runInquiryMailer()
	{
		var pdTbl = new PregameDefinesTableAccessor();
		var messageTbl = Singleton<PregameMessageTableAccessor>.Instance;

		var deviceName = SystemInfo.deviceModel;

		var url = pdTbl.getString("inquiry_url");
		// The subject carries the user id, and the body the app version and device model. Both are
		// escaped before the mailto URL is built, with "inquiry_url" as the address.
		var subject = string.Format(messageTbl.getMessage("TITLE_INQUIRY_NORMAL_MAIL_SUBJECT"), Configs.UserId.ToString());
		var body = string.Format(messageTbl.getMessage("TITLE_INQUIRY_NORMAL_MAIL_BODY"), AppInfo.VersionNumber, deviceName);
		var escapedBody = InquiryWindow.getEscapeDataString(body);
		var escapedSubject = InquiryWindow.getEscapeDataString(subject);

		Application.OpenURL("mailto:" + url + "?subject=" + escapedSubject + "&body=" + escapedBody);
	}
}

}
