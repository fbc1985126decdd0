/*
 * Shows the terms-of-use agreement window and reports whether the user agreed. `create` loads the
 * window from resources and, once its body exists, calls `setup`, which wires the toggles, link
 * buttons and agree button. Agreeing needs the main toggle on, and the second toggle on too if the
 * prefab has one; then the window closes and the callback gets true. Otherwise a warning dialog
 * appears and the window stays open. Closing the window any other way reports false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{

public class TermsWindow : ResourcesSimpleWindow.BodyBase
{
	[SerializeField]
	private Text termsDate_;

	[SerializeField]
	private Toggle toggle_;

	[SerializeField]
	private Button webViewBtn_;

	[SerializeField]
	private Toggle torvatraToggle_;

	[SerializeField]
	private Button torvatraWebViewBtn_;

	[SerializeField]
	private Button agreeBtn_;

	RectTransform parent_;
	Action<bool> callback_;

	string termsWarning_;
	string termsWarningTitle_;

	public static void create(RectTransform parent, Action<bool> callback)
	{
		// The first lambda handles the window closing itself and reports false, so callers treat
		// it as disagreement. The last lambda runs after the body is built and casts it to this
		// type, so the prefab must carry a `TermsWindow` body.
		ResourcesSimpleWindow.create(parent, "jp/title/TermsWindow", Vector2.zero,
		(ret) => {
			ret.close(false, null, true);
			if(callback != null)callback(false);
		} ,false,false,
		(ret) => {
			((TermsWindow)ret).setup(parent, callback);
		} );
	}

	void setup(RectTransform parent, Action<bool> callback)
	{
		parent_ = parent;
		callback_ = callback;
		toggle_.onValueChanged.AddListener((flag) =>
			ResourcesSound.playSe(!flag ? "off" : "on") );
		// The second toggle and its link button are optional in the prefab; the null-conditional
		// calls skip wiring them when absent.
		torvatraToggle_?.onValueChanged.AddListener((flag) =>
			ResourcesSound.playSe(!flag ? "off" : "on") );

		var messageTbl = Singleton<PregameMessageTableAccessor>.Instance;
		var session = ServiceLocator<Config.SessionKeeper>.Instance;
		var curDate = Timer.Statics.uts2JPTime(session.TermsUpdateAt);
		// A zero update time leaves the label empty; otherwise the Japan-time date fills the year,
		// month and day placeholders of the message.
		termsDate_.text = session.TermsUpdateAt == 0 ? string.Empty :  string.Format(
			messageTbl.getMessage("TERMS_REVISED_TERMS_DATE"),
			curDate.Year,
			curDate.Month,
			curDate.Day );
		termsWarning_ = messageTbl.getMessage("TERMS_DISAGREE_WARNING");
		termsWarningTitle_ = messageTbl.getMessage("TERMS_DISAGREE_WARNING_TITLE");
		var pdTbl = new PregameDefinesTableAccessor();
		webViewBtn_.onClick.AddListener(() => {
			ResourcesSound.playSe("positive");
			TermsWebViewWindow.create(parent_, pdTbl.getString("terms_url") );
		} );
		torvatraWebViewBtn_?.onClick.AddListener(() => {
			ResourcesSound.playSe("positive");
			TermsWebViewWindow.create(parent_, pdTbl.getString("torvatra_datalink_url") );
		} );

		agreeBtn_.onClick.AddListener(() =>
		{
			// With no second toggle, `?? true` counts it as accepted. Main on and second off shows
			// the warning; main on and second absent agrees.
			if(toggle_.isOn && (torvatraToggle_?.isOn ?? true) )
			{
				close();
				if(callback_ != null)
				{
					callback_(true);
				}
			}
			else
			{
				// Both warning callbacks only return true, so the terms window stays open for
				// another try.
				ResourcesSimpleDialog.createOk(parent_, termsWarningTitle_, termsWarning_, false,
					_ => {
						return true;
					} ,
					_ => {
						return true;
					} );
			}
		} );
	}
}

}
