/*
 * Swaps the category view under root_ by prefab name. load only records the requested name; the
 * next update destroys the current body, shows the black curtain and starts an asynchronous load.
 * When that load finishes, the result is instantiated under root_, its Base component receives the
 * arguments stored by setup through show, and the curtain is hidden. setup therefore has to run
 * before a load completes, and each update after that forwards dt to the body.
 */
#pragma warning disable 1591

using UniRx;

namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
	public sealed class Handler : MonoBehaviourEx
	{
		// ================================================================ cfgs

		// ---------------------------------------------------------------- root

		[UnityEngine.SerializeField]
		UnityEngine.RectTransform root_;

		// ---------------------------------------------------------------- blackCurtain

		[UnityEngine.SerializeField]
		UnityEngine.GameObject blackCurtain_;

		// ================================================================ vars

		// ---------------------------------------------------------------- body

		public Base Body { get { return body_; } }

		// ---------------------------------------------------------------- loading

		string prefabNameCur_;
		/// <summary>
		/// The pending name is compared with prefabNameCur_ in update, and any difference between
		/// them triggers a rebuild.
		/// </summary>
		string prefabNameNext_;
		/// <summary>
		/// Subscription for the load in flight; it is null when no load is pending.
		/// </summary>
		System.IDisposable loadingHdl_;

		// ---------------------------------------------------------------- others

		Main parent_;
		TexClusterForImage.ManagerRoot texMngr_;
		Base body_;
		System.Action cb_;

		// ================================================================

		// ================================
		// setup/update
		// ================================

		public void setup(Main parent, TexClusterForImage.ManagerRoot texMngr, System.Action cb = null)
		{ parent_ = parent; texMngr_ = texMngr; cb_ = cb; }

		public void load(string prefabName)
		{
			// A request for the name that is already pending is ignored, so repeated calls do not
			// restart the load.
			if(prefabNameNext_ == prefabName) { return; }

			prefabNameNext_ = prefabName;
			// Clearing the current name makes the next update see a mismatch and rebuild the body.
			prefabNameCur_ = null;
			// Turns off the old body's followCurEntry flag while it waits to be replaced.
			if(body_ != null) { body_.followCurEntry = false; }
		}

		public void update(float dt)
		{
			if(prefabNameCur_ != prefabNameNext_)
			{
				// さっさとゲームオブジェクト消さないとキメラ整理がアレ…
				if(body_ != null) { UnityEngine.Object.DestroyImmediate(body_.gameObject); }
				// The curtain covers root_ for as long as there is no body.
				blackCurtain_.SetActive(true);

				body_ = null;

				prefabNameCur_ = prefabNameNext_;
				// Disposing the earlier subscription drops its pending result, so a slower older
				// load cannot instantiate over the newer one.
				if(loadingHdl_ != null) { loadingHdl_.Dispose(); }
				loadingHdl_ = SceneResources.loadAsync<UnityEngine.GameObject>(prefabNameNext_)
				.Do((UnityEngine.GameObject r) =>
				{
					// The load has finished, so there is nothing left to cancel.
					loadingHdl_ = null;

					body_ = UnityEngine.GameObject.Instantiate(r, root_, false)
					.GetComponent<Base>();
					body_.show(parent_, texMngr_, cb_);

					blackCurtain_.SetActive(false);
				})
				.TakeUntilDestroy(gameObject) // どのページをキャンセルしても勝手に解放する
				.Subscribe();
			}

			// body_ is null while a load is pending, so the body's update is skipped until it
			// arrives.
			if(body_ == null) { return; }
			body_.update(dt);
		}
	}
}
