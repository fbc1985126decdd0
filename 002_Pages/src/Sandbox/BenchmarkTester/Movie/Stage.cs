/*
 * A stage prefab instance that stays inactive until shown. While shown, it binds the given avatars
 * to its handlers by index, and on hide it detaches them and returns them. While visible, update
 * sets every camera's viewport rect and lateUpdate forwards to each handler. The static helper
 * turns a UI rect into that normalized viewport rect.
 */
using UnityEngine;

namespace Sandbox.BenchmarkTester.Movie
{
	public sealed class Stage : MonoBehaviourEx
	{
		public int AvatarCount { get { return avatars_.Length; } }
		public bool Visible { get; private set; }



		[SerializeField]
		private Animator mainAnim_;

		[SerializeField]
		private AvatarHandler[] avatars_;

		[SerializeField]
		private Camera[] cameras_;



		//================================================================================
		// function
		//================================================================================
		public void setup()
		{
			gameObject.SetActive(false);
		}

		public void show(Avatar[] avatars)
		{
			if(Visible) { Diagnostics.Error.stop(); }
			Visible = true;
			gameObject.SetActive(true);


			// Handler i takes avatars[i], so the array must hold at least AvatarCount entries; any
			// extra entries are ignored.
			for(var i = 0; i < avatars_.Length; i++)
			{
				avatars_[i].attach(avatars[i]);
			}
		}

		public Avatar[] hide()
		{
			if(!Visible) { Diagnostics.Error.stop(); }
			Visible = false;

			var avatars = new Avatar[avatars_.Length];
			for(var i = 0; i < avatars_.Length; i++)
			{
				avatars[i] = avatars_[i].detach();
			}

			gameObject.SetActive(false);

			return avatars;
		}

		public void update(Rect viewportRect)
		{
			if(!Visible) { return; }

			foreach(var i in cameras_)
			{
				i.rect = viewportRect;
			}
		}

		public void lateUpdate()
		{
			if(!Visible) { return; }

			foreach(var i in avatars_)
			{
				i.lateUpdate();
			}
		}

		//================================================================================
		// Utility
		//================================================================================

		private static Vector3[] tmpArray_g = new Vector3[4];

		/// <summary>
		/// GetWorldCorners fills the shared buffer, overwritten on each call, in the order
		/// bottom-left, top-left, top-right, bottom-right. Index 1 is therefore the top-left corner
		/// and index 3 the bottom-right corner. For example, corners at pixels (100,250) and
		/// (300,50) on a 1000x500 screen give x 0.1, width 0.2, y 0.1 and height 0.4.
		/// </summary>
		public static Rect getViewportRectFromRectTransform(RectTransform trans, Canvas canvas)
		{
			var worldCamera = canvas.worldCamera;

			trans.GetWorldCorners(tmpArray_g);

			var bottomLeft = RectTransformUtility.WorldToScreenPoint(worldCamera, tmpArray_g[1]);
			var topRight = RectTransformUtility.WorldToScreenPoint(worldCamera, tmpArray_g[3]);

			var rect = new Rect();
			rect.x = bottomLeft.x / Screen.width;
			rect.width = topRight.x / Screen.width - rect.x;
			rect.y = topRight.y / Screen.height;
			rect.height = bottomLeft.y / Screen.height - rect.y;

			return rect;
		}
	}
}
