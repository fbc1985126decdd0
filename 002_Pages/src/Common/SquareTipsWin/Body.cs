/*
 * Shows a tutorial tip in a square frame under the tips window title and loads the tip's first
 * texture into the image.
 */
using UnityEngine;

namespace Common.SquareTipsWin
{
	/// <summary>
	/// A tutorial tip in a square window: the first picture of the tip (Tutorial_Tips table) and a close button.
	/// </summary>
	[AddComponentMenu("Common/SquareTipsWin/TipsWin")]
	public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
	{
		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster image_ = null;
		[SerializeField]
		private global::UI.UIButtonEx closeBtn_ = null;

		public static Common.FullscreenWindow.RootFrame show
		(
			TexClusterForImage.ManagerRoot texClusterManager,
			uint tId,
			System.Action<Common.FullscreenWindow.BodyBase> onClose = null
		)
		{
			return showCore("SquareTipsWindow", Configs.getMessageStr("SYSTEM_MSG_TUTO_TIPSWIN_TTL"), null, (body, _) =>
			{
				body.setup(texClusterManager, tId);
			}, onClose, false);
		}

		private void setup(TexClusterForImage.ManagerRoot texManager, uint tId)
		{
			var sprites = Singleton<Tutorial_TipsTableAccessor>.Instance.getTexName(tId);
			// A tip with no texture names leaves the image untouched, but the window still opens
			// and can be closed.
			if (sprites.Count > 0)
			{
				image_.setup(texManager);
				// The same name is passed as both arguments of load.
				image_.load(sprites[0], sprites[0]);
			}
			closeBtn_.onClick.AddListener(() =>
			{
				// Closes the frame that holds this body, not only the body.
				parent_.close();
			});
		}
	}
}
