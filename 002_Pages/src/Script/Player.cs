namespace Script
{
	using System;
	using System.Collections;
	using UniRx;

	/// <summary>
	/// Runs one script file on its own Interpreter: load, then play until the end callback.
	/// </summary>
	public class Player
	{
		public Player(Environment env)
		{
			Interpreter = new Interpreter(env);
		}

		public Interpreter Interpreter
		{
			get;
			private set;
		}

		/// <summary>
		/// Starts loading fileName and plays it once loaded; false when there is nothing to play.
		/// A script that fails to load ends at once through onEnd.
		/// </summary>
		public bool play(string fileName, Action onEnd)
		{
			if (string.IsNullOrEmpty(fileName)) {
				return false;
			}
			stop();
			loadHandle_ = Observable.FromCoroutine(() => loadAndPlay(fileName, onEnd)).Subscribe();
			return true;
		}

		public void stop()
		{
			if (null != loadHandle_) {
				loadHandle_.Dispose();
				loadHandle_ = null;
			}
			Interpreter.stop();
		}

		private IEnumerator loadAndPlay(string fileName, Action onEnd)
		{
			var load = Interpreter.load(fileName);
			while (load.MoveNext()) {
				yield return null;
			}
			loadHandle_ = null;
			if (Interpreter.IsError || !Interpreter.play(() => { if (null != onEnd) onEnd(); })) {
				if (null != onEnd) {
					onEnd();
				}
			}
		}

		private IDisposable loadHandle_;
	}
}
