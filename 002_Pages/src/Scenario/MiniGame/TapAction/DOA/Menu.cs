/*
 * The tap-action game's settings menu passes its buttons and slider to the callbacks given in
 * setup and fills its labels from a Body.Msg. setLable must run before the auto-play label can
 * change, because setAutoLbl does nothing while no message is stored.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DOA
{
	/// <summary>
	/// 設定UI: auto play on/off and its level, the camera switch, and close.
	/// </summary>
	public class Menu : MonoBehaviourEx
	{
		[SerializeField] private CanvasGroup cg_ = null;
		[SerializeField] private UITextEx title_ = null;
		[SerializeField] private UITextEx autoTitle_ = null;
		[SerializeField] private UITextEx autoSliderMin_ = null;
		[SerializeField] private UITextEx autoSliderMax_ = null;
		[SerializeField] private UITextEx cameraTitle_ = null;
		[SerializeField] private Button autoBtn_ = null;
		[SerializeField] private UITextEx autoLbl_ = null;
		[SerializeField] private Slider autoSlider_ = null;
		[SerializeField] private Button cameraBtn_ = null;
		[SerializeField] private UITextEx cameraNumberLbl_ = null;
		[SerializeField] private UITextEx cameraModeLbl_ = null;
		[SerializeField] private Button closeBtn_ = null;

		private Body.Msg msg_;

		/// <summary>
		/// onAuto flips auto play and returns the new state; onLevel gets the slider value.
		/// </summary>
		public void setup( Func<bool> onAuto, Action<float> onLevel, Action onCamera, Action onClose )
		{
			// The label shows whatever state onAuto returns; this class keeps no state of its own.
			// Each setup call adds the listeners again, so calling it twice fires every callback
			// twice.
			autoBtn_.onClick.AddListener( () => setAutoLbl( onAuto() ) );
			autoSlider_.onValueChanged.AddListener( v => onLevel( v ) );
			cameraBtn_.onClick.AddListener( () => onCamera() );
			closeBtn_.onClick.AddListener( () => onClose() );
		}

		public void setLable( Body.Msg msg, bool isAuto )
		{
			msg_ = msg;
			title_.text = msg.menuTitle;
			autoTitle_.text = msg.autoTitle;
			autoSliderMin_.text = msg.autoSliderMin;
			autoSliderMax_.text = msg.autoSliderMax;
			cameraTitle_.text = msg.cameraTitle;
			setAutoLbl( isAuto );
		}

		public void setCameraLbl( string number, string mode )
		{
			cameraNumberLbl_.text = number;
			cameraModeLbl_.text = mode;
		}

		public void setAutoPlaySlider( int level )
		{
			// Setting Slider.value raises onValueChanged when the value changes, so this also
			// reaches onLevel.
			autoSlider_.value = level;
		}

		public void vis( bool v )
		{
			// Hiding keeps the object active. Clearing interactable and blocksRaycasts stops the
			// hidden menu from taking touches.
			cg_.alpha = !v ? 0 : 1;
			cg_.interactable = v;
			cg_.blocksRaycasts = v;
		}

		private void setAutoLbl( bool isAuto )
		{
			if( null == msg_ ) { return; }
			autoLbl_.text = isAuto ? msg_.autoPlayMode : msg_.manualPlayMode;
		}
	}
}
