namespace Script
{
	using System;
	using UnityEngine;

	/// <summary>
	/// A script player with its own top scope; scripts bind their functions on CurrentEnvironment
	/// after setup.
	/// </summary>
	public class SimplePlayer
	{
		public SimplePlayer()
		{}

		/// <summary>
		/// Shared variables/functions are the singleton Environment's; isCommonSetting routes the
		/// interpreter's print and error output to the log.
		/// </summary>
		public virtual void setup(bool isSharedVariables = true, bool isSharedFunctions = true, bool isCommonSetting = true)
		{
			CurrentEnvironment = new Environment(isSharedVariables, isSharedFunctions);
			player_ = new Player(CurrentEnvironment);
			if (isCommonSetting) {
				Interpreter.debugPrint_g = (msg) => Debug.Log(msg);
				Interpreter.debugError_g = (msg) => Debug.LogError(msg);
			}
		}

		public bool play(string fileName, Action onEnd)
		{
			return player_.play(fileName, onEnd);
		}

		public void stop()
		{
			if (null != player_) {
				player_.stop();
			}
		}

		public virtual void clear()
		{
			stop();
		}

		public Environment CurrentEnvironment
		{
			get;
			private set;
		}

		protected Player player_;
	}
}
