using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SocialService
{
	// http://docs.unity3d.com/ScriptReference/Social.html
	/// <summary>
	/// Social service utility.
	/// </summary>
	public abstract class SocialServiceUtility
	{
		/// <summary>
		/// Never assigned or read by the code in this class.
		/// </summary>
		private static SocialServiceUtility implementation_g;

		public const string SAVE_DATA_KEY = "s1";

		public bool IsRunning
		{
			get
			{
				return this.isRunning_;
			}
			protected set
			{
				this.isRunning_ = value;
			}
		}

		public bool IsLogin
		{
			get
			{
				return this.isLogin_;
			}
		}

		public bool IsCloudSaveAvailable
		{
			get
			{
				return this.isCloudSaveAvailable_;
			}
		}

		public string SocialId
		{
			get;
			protected set;
		}

		public bool IsUnderAge
		{
			get;
			protected set;
		}

		protected bool isRunning_;
		protected bool isLogin_;

		protected bool isCloudSaveAvailable_;

		protected SocialServiceUtility()
		{
			return;
		}

		/// <summary>
		/// Login the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public virtual bool login(Action<bool> callback)
		{
			// A call already in flight fails at once, so only one platform request runs at a time;
			// this check comes before the login check.
			if (this.IsRunning == true)
			{
				if (callback != null)
				{
					callback(false);
				}

				return false;
			}

			// Already signed in means success without going back to the platform.
			if (this.isLogin_ == true)
			{
				if (callback != null)
				{
					callback(true);
				}

				return true;
			}

			// Set before Authenticate so a second call made before the callback arrives is
			// refused.
			this.IsRunning  = true;

			Social.localUser.Authenticate((r) =>
			{
				// Cleared first so the caller's callback may start another request.
				this.IsRunning  = false;

				this.isLogin_ = r;

				if (r == true)
				{
					// Id and age flag are only refreshed on success; a failed login keeps the
					// previous values.
					this.SocialId = Social.localUser.id;

					// http://docs.unity3d.com/ScriptReference/SocialPlatforms.ILocalUser-underage.html
					this.IsUnderAge  = Social.localUser.underage;
				}

				if (callback != null)
				{
					callback(r);
				}
			});

			// True means the request was started or already satisfied, not that sign-in succeeded.
			return true;
		}

		/// <summary>
		/// Logout.
		/// </summary>
		public virtual void logout()
		{
			// Only the local flags change; the platform session, SocialId and IsUnderAge stay as
			// they were.
			this.isCloudSaveAvailable_ = false;
			this.isLogin_ = false;

			return;
		}

		/// <summary>
		/// Updates the achievement.
		/// </summary>
		/// <returns><c>true</c>, if achievement was updated, <c>false</c> otherwise.</returns>
		/// <param name="id">Id.</param>
		/// <param name="ratio">Ratio.</param>
		public virtual bool updateAchievement(string id, double ratio, Action<bool> callback)
		{
			// Needs a signed-in user and no request in flight; otherwise the callback gets false
			// at once.
			if (this.isLogin_ == false ||
			    this.IsRunning == true)
			{
				if (callback != null)
				{
					callback(false);
				}

				return false;
			}

			this.IsRunning  = true;

			// Ratio goes to the platform unchanged, so the caller must use the scale the platform
			// expects.
			Social.ReportProgress(id, ratio, (r) =>
			{
				this.IsRunning  = false;

				if (callback != null)
				{
					callback(r);
				}
			});

			return true;
		}

		/// <summary>
		/// Resets all achievements.
		/// </summary>
		/// <returns><c>true</c>, if achievements were reset, <c>false</c> otherwise.</returns>
		public virtual bool resetAchievements(Action<bool> callback)
		{
			// Not supported here: always reports failure at once.
			if (callback != null)
			{
				callback(false);
			}

			return false;
		}

		/// <summary>
		/// Shows the achievements.
		/// </summary>
		public virtual void showAchievements()
		{
			if (this.isLogin_ == false ||
			    this.IsRunning == true)
			{
				return;
			}

			Social.ShowAchievementsUI();

			return;
		}

		/// <summary>
		/// Logins the load.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public virtual bool loginSaveLoad(Action<bool> callback)
		{
			// Cloud save and load always fail here, and nothing sets isCloudSaveAvailable_ to
			// true.
			if (callback != null)
			{
				callback(false);
			}

			return false;
		}

		/// <summary>
		/// Save the specified data and callback.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="callback">Callback.</param>
		public virtual bool save(string data, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}

			return false;
		}

		/// <summary>
		/// Load the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public virtual bool load(Action<bool, string> callback)
		{
			if (callback != null)
			{
				// Failure is paired with an empty string, never null.
				callback(false, string.Empty);
			}

			return false;
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		protected void clear()
		{
			this.isCloudSaveAvailable_ = false;
			// Unlike logout, this also clears the running flag.
			this.isRunning_ = false;
			this.isLogin_ = false;

			return;
		}

		public void reviewRequest(string appId)
		{
			if (string.IsNullOrEmpty(appId) == true)
			{
				return;
			}

			string url = "market://details?id=" + appId;
			Application.OpenURL(url);
		}
	}
}
