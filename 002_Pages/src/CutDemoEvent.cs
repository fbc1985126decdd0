/*
 * Relays numbered cue events and avatar effect requests to static delegates, tagging per-player
 * events with a fixed PlayerSlot. Because the delegates are static, every instance shares one set
 * of subscribers. An unset delegate turns each call into a no-op. An optional Animator can also be
 * restarted into a named state.
 */
using UnityEngine;

public sealed class CutDemoEvent : MonoBehaviour
{
	/// <summary>
	/// None marks the Force variants, which forward without a player; Player1 to Player4 are passed
	/// by the matching per-player methods.
	/// </summary>
	public enum PlayerSlot
	{
		None,
		Player1,
		Player2,
		Player3,
		Player4,
	}

	/// <summary>
	/// The number is passed through untouched, so its meaning is fixed by whichever code
	/// subscribes, not by this class.
	/// </summary>
	public delegate void SoundEventCallback( PlayerSlot slot, int number );
	public delegate void VoiceEventCallback( PlayerSlot slot, int number );
	public delegate void CutDemoEventEffectCallback( PlayerSlot slot, int number );
	public delegate void EndAnimationCallback( int number );
	public delegate void PlayBlink(bool isLeft, float sec);
	public delegate void AvatarFlashOn(UnitSkillCtrl.ColorType color);
	public delegate void AvatarFlashOff();
	public delegate void AvatarTransAmOn(int color);
	public delegate void AvatarTransAmOff();
	public delegate void AvatarTransAmInterval(float sec);
	public delegate void AvatarTransAmKeep(float sec);

	/// <summary>
	/// Static delegates stay set until other code clears them; assigning replaces earlier
	/// subscribers, while += chains them so all run on each invoke.
	/// </summary>
	public static CutDemoEventEffectCallback cutDemoEventEffectCallback;
	public static SoundEventCallback soundEventCallback;
	public static VoiceEventCallback voiceEventCallback;
	/// <summary>
	/// Both special voice fields reuse VoiceEventCallback, so one handler signature serves normal,
	/// start and end voices.
	/// </summary>
	public static VoiceEventCallback specialStartVoiceEventCallback;
	public static VoiceEventCallback specialEndVoiceEventCallback;
	public static EndAnimationCallback endAnimationCallback;
	public static PlayBlink playBlink;
	public static AvatarFlashOn avatarFlashOnCallback;
	public static AvatarFlashOff avatarFlashOffCallback;
	public static AvatarTransAmOn avatarTransAmOnCallback;
	public static AvatarFlashOff avatarTransAmOffCallback;
	public static AvatarTransAmInterval avatarTransAmIntervalCallback;
	public static AvatarTransAmKeep avatarTransAmKeepCallback;

	/// <summary>
	/// Used only by SetLinkingAnimatorPlay; if it is left unassigned, that method returns without
	/// effect.
	/// </summary>
	[SerializeField] private Animator animator_;

	/// <summary>
	/// These methods are private, so outside code reaches them only by name, as Unity animation
	/// events and SendMessage do; each fixes the slot and forwards number.
	/// </summary>
	private void playSeForce( int number )
	{
		soundEventCallback?.Invoke( PlayerSlot.None, number );
	}

	private void playSePlayer1( int number )
	{
		soundEventCallback?.Invoke( PlayerSlot.Player1, number );
	}

	private void playSePlayer2( int number )
	{
		soundEventCallback?.Invoke( PlayerSlot.Player2, number );
	}

	private void playSePlayer3( int number )
	{
		soundEventCallback?.Invoke( PlayerSlot.Player3, number );
	}

	private void playSePlayer4( int number )
	{
		soundEventCallback?.Invoke( PlayerSlot.Player4, number );
	}

	private void playVoiceForce( int number )
	{
		voiceEventCallback?.Invoke( PlayerSlot.None, number );
	}

	private void playVoicePlayer1( int number )
	{
		voiceEventCallback?.Invoke( PlayerSlot.Player1, number );
	}

	private void playVoicePlayer2( int number )
	{
		voiceEventCallback?.Invoke( PlayerSlot.Player2, number );
	}

	private void playVoicePlayer3( int number )
	{
		voiceEventCallback?.Invoke( PlayerSlot.Player3, number );
	}

	private void playVoicePlayer4( int number )
	{
		voiceEventCallback?.Invoke( PlayerSlot.Player4, number );
	}

	private void playSpecialVoiceForce( int number )
	{
		specialStartVoiceEventCallback?.Invoke( PlayerSlot.None, number );
	}

	private void playSpecialEndDemoVoiceForce( int number )
	{
		specialEndVoiceEventCallback?.Invoke( PlayerSlot.None, number );
	}

	private void resetVernierTrail()
	{
		// Without a UnitManager instance there is no player list to walk, so the reset is skipped.
		if ( null == UnitManager.Instance )	return;

		foreach ( var unitBase in UnitManager.Instance.getPlayerList() )
		{
			// A player without an AvatarCtrl is skipped, and the loop continues with the rest of
			// the list.
			if ( null == unitBase.AvatarCtrl ) continue;
			unitBase.AvatarCtrl.resetVernierTrail();
		}
	}

	private void EventEffectForce(int number)
	{
		cutDemoEventEffectCallback?.Invoke( PlayerSlot.None, number );
	}

	private void EventEffectPlayer1(int number)
	{
		cutDemoEventEffectCallback?.Invoke( PlayerSlot.Player1, number );
	}

	private void EventEffectPlayer2(int number)
	{
		cutDemoEventEffectCallback?.Invoke( PlayerSlot.Player2, number );
	}

	private void EventEffectPlayer3(int number)
	{
		cutDemoEventEffectCallback?.Invoke( PlayerSlot.Player3, number );
	}

	private void EventEffectPlayer4(int number)
	{
		cutDemoEventEffectCallback?.Invoke( PlayerSlot.Player4, number );
	}

	/// <summary>
	/// Arm passes true and leg passes false as the delegate's first argument; sec is forwarded
	/// unchanged.
	/// </summary>
	private void playBlinkArm(float sec)
	{
		if(playBlink == null)		return;
		playBlink(true, sec);
	}

	private void playBlinkLeg(float sec)
	{
		if(playBlink == null)		return;
		playBlink(false, sec);
	}

	/// <summary>
	/// Activates the object; the number argument is not used.
	/// </summary>
	private void EnableObject(int number)
	{
		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The avatar methods are public and forward straight to their static delegate, returning
	/// silently when none is set.
	/// </summary>
	public void avatarFlashOn(UnitSkillCtrl.ColorType color)
	{
		if(avatarFlashOnCallback == null)		return;
		avatarFlashOnCallback(color);
	}

	public void avatarFlashOff()
	{
		if(avatarFlashOffCallback == null)		return;
		avatarFlashOffCallback();
	}

	public void avatarTransAmOn(int color)
	{
		if(avatarTransAmOnCallback == null)		return;
		avatarTransAmOnCallback(color);
	}

	public void avatarTransAmOff()
	{
		if(avatarTransAmOffCallback == null)		return;
		avatarTransAmOffCallback();
	}

	public void avatarTransAmInterval(float sec)
	{
		if(avatarTransAmIntervalCallback == null)		return;
		avatarTransAmIntervalCallback(sec);
	}

	public void avatarTransAmKeep(float sec)
	{
		if(avatarTransAmKeepCallback == null)		return;
		avatarTransAmKeepCallback(sec);
	}

	private void DisableObject(int number)
	{
		// As in EnableObject, number is ignored.
		this.gameObject.SetActive(false);
	}

	public void SetLinkingAnimatorPlay(string stateName)
	{
		if (null == animator_)
		{
			return;
		}
		// Layer 0 at normalized time 0 restarts the state from its first frame, even when the
		// Animator is already in that state.
		animator_.Play(stateName, 0, 0f);
	}

	private void EndAnimation(int number)
	{
		// Only the number reaches subscribers; no PlayerSlot is attached to end notifications.
		endAnimationCallback?.Invoke(number);
	}
}
