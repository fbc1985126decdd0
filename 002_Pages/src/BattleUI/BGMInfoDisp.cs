/*
 * Shows a title and then an album name on a timer that Update advances. requestDisp sets the timer
 * negative so it counts down the delay first, and stop() switches the object off when the sequence
 * ends.
 */
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// BGM 情報の表示：delay 秒後に曲名、続いてアルバム名に入れ替えて表示し、消える
	/// </summary>
	public class BGMInfoDisp : MonoBehaviourEx
	{
		[SerializeField]
		UI.UITextEx text_ = null;

		[SerializeField]
		float dispTime_ = 3.0f;

		string title_ = string.Empty;
		string album_ = string.Empty;
		float time_ = -1f;	// 負なら停止中。0 から dispTime_ が曲名、以降 2 倍までがアルバム名
		bool isForce_ = false;	// バトルUI非表示中に出した表示

		public void setup( string title, string album )
		{
			title_ = title ?? string.Empty;
			album_ = album ?? string.Empty;
		}

		public void requestDisp( float delay )
		{
			// 曲名が無ければ出さない
			if ( string.IsNullOrEmpty( title_ ) ) {
				return;
			}
			// For example, a delay of 1.5 sets time_ to −1.5, so the display waits 1.5 s; a
			// negative delay starts it at once.
			time_ = -Mathf.Max( delay, 0f );
			isForce_ = null != BattleUICtrl.Instance && !BattleUICtrl.Instance.IsVisible;
			gameObject.SetActive( true );
			text_.text = string.Empty;
		}

		/// <summary>
		/// バトルUI非表示中に出した表示を打ち切る
		/// </summary>
		public void cancelForce()
		{
			if ( isForce_ ) {
				stop();
			}
		}

		void stop()
		{
			time_ = -1f;
			isForce_ = false;
			gameObject.SetActive( false );
		}

		void Update()
		{
			if ( Common.AppTime.Instance.IsPause ) {
				return;
			}
			var prev = time_;
			time_ += Time.deltaTime;
			// Frames spent wholly inside the delay change nothing, so the text stays blank until
			// the timer crosses zero.
			if ( prev < 0f && time_ < 0f ) {
				return;
			}
			if ( time_ < dispTime_ ) {
				text_.text = title_;
			} else if ( time_ < dispTime_ * 2f && !string.IsNullOrEmpty( album_ ) ) {
				text_.text = album_;
			} else {
				stop();
			}
		}
	}
}
