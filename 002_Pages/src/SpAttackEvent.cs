/*
 * Receives animation events by method name and forwards each one to one of three assignable
 * delegates. Sound handlers tag the number with a SoundEventType, the effect handler always sends
 * EffectEvent, and Event passes its enum through. Each handler does nothing when its delegate is
 * unset, and any exception the delegate throws is caught and discarded, so it does not propagate
 * out of the event handler.
 */
using UnityEngine;
using System;

/// <summary>
/// モーションイベントからイベントを受け取るだけのクラスです
/// </summary>
public sealed class SpAttackEvent : MonoBehaviour
{
	/// <summary>
	/// Receives the general events passed to Event.
	/// </summary>
	public SpAttackEventCallback spAttackEventCallback;

	/// <summary>
	/// Receives every sound handler's calls, told apart by SoundEventType.
	/// </summary>
	public SpAttackSoundEventCallback spAttackSoundEventCallback;

	/// <summary>
	/// Receives effect events together with their number.
	/// </summary>
	public SpAttackEffectCallBack spEffectEventCallback;

	private void playSe( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				// The number is passed through unchanged as the sound identifier.
				spAttackSoundEventCallback( SoundEventType.SeEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void playVoice( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				spAttackSoundEventCallback( SoundEventType.VoiceEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void stopSe( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				spAttackSoundEventCallback( SoundEventType.SeStopEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void playMusicFixTime( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				spAttackSoundEventCallback( SoundEventType.MusicFixTimeEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void playMusic( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				spAttackSoundEventCallback( SoundEventType.MusicEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void stopMusic( int number )
	{
		if (spAttackSoundEventCallback != null)
		{
			try {
				spAttackSoundEventCallback( SoundEventType.MusicStopEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	private void Event( EventType eventType )
	{
		if (spAttackEventCallback != null)
		{
			try {
				spAttackEventCallback( eventType );
			}
			catch (Exception) {
			}
		}
	}

	private void playEffect( int number )
	{
		if (spEffectEventCallback != null)
		{
			try {
				// The effect delegate always gets EffectEvent, so it tells effects apart only by
				// number.
				spEffectEventCallback( EventType.EffectEvent, number );
			}
			catch (Exception) {
			}
		}
	}

	public delegate void SpAttackEventCallback( EventType eventType );

	public enum EventType {
		ShotEvent,
		ShotEvent2,
		EffectEvent,
		ControlleOn,
		ControlleOff,
		LoopEnd,
		SpModelFlashOn,
		SpModelFlashOff,
		SpModelFlashOnGold,
		SpModelFlashOnBlue,
		SpModelFlashOnRed,
		SpModelFlashOnGreen,
		SpModelFlashOnWhite,
		BodyModelFlashOnGold,
		BodyModelFlashOnBlue,
		BodyModelFlashOnRed,
		BodyModelFlashOnGreen,
		BodyModelFlashOnWhite,
		BodyModelFlashOff,
		DelayedActivateSkill,
		TransAmEffectOnGold,
		TransAmEffectOnBlue,
		TransAmEffectOnRed,
		TransAmEffectOnGreen,
		TransAmEffectOnWhite,
		TransAmEffectOnParam,
		TransAmEffectOff,
		PlayMusic,
		StopMusic,
		/// <summary>
		/// The implicit members run from 0 to 28. Inserting one above shifts every later implicit
		/// value, while these explicit values stay fixed.
		/// </summary>
		SpComboMeleeArmOptionSync = 100,
		SpComboMeleeLegOptionSync = 101,
		SpDeriveCheckStart = 200,
	}

	public delegate void SpAttackSoundEventCallback( SoundEventType eventType, int number );

	public enum SoundEventType {
		/// <summary>
		/// Values run from 0 to 5 in declaration order, one per sound handler above.
		/// </summary>
		SeEvent,
		VoiceEvent,
		SeStopEvent,
		MusicFixTimeEvent,
		MusicEvent,
		MusicStopEvent
	}

	public delegate void SpAttackEffectCallBack( EventType eventType, int number );
}
