/*
 * Loads stage prefabs by name, then shows at most one stage at a time with a caller-supplied set
 * of avatars. setup fills stages_ and finds the outermost canvas. show and hide pass avatars to
 * and from the current stage. update and lateUpdate forward per-frame work to that stage, using
 * this object's rect as the cameras' viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

namespace Sandbox.BenchmarkTester.Movie
{
	public sealed class Player : MonoBehaviourEx
	{
		public bool Visible { get { return curVisStage_ != null; } }

		[SerializeField]
		private Transform stage3dRoot_;



		//================================================================================
		// var
		//================================================================================
		private Dictionary<string, Stage> stages_ = new Dictionary<string, Stage>();

		private Stage curVisStage_;

		private Canvas rootCanvas_;



		//================================================================================
		// function
		//================================================================================
		public IObservable<Unit> setup(string[] stageNames)
		{
			// Distinct keeps a repeated name from reaching stages_.Add twice, which would throw.
			// Zip waits until every load has emitted before the canvas search runs.
			return
				stageNames
				.Distinct()
				.Select(name =>
							SceneResources.loadAsync<GameObject>(name)
							.Do(obj =>
							{
								var stage = Instantiate(obj, stage3dRoot_, false).GetComponent<Stage>();
								stages_.Add(name, stage);

								stage.setup();
							})
				)
				.Zip()
				.Select(_ => Unit.Default)
				.Do(_ =>
				{
					// 親をたどって1番上のキャンバスを見つける
					rootCanvas_ = rectTransform.GetComponentInParent<Canvas>();
					// GetComponentInParent also matches the object it is called on, so each step
					// starts from the parent transform. The loop stops at the first null, leaving
					// the last canvas found, which is the top-most one.
					for(var i = rootCanvas_; i != null; i = i.transform.parent?.GetComponentInParent<Canvas>())
					{
						rootCanvas_ = i;
					}
				});
		}

		public void show(string stageName, Avatar[] avatars)
		{
			// Showing over a visible stage reports an error, then hides that stage so its avatars
			// are detached first.
			if(curVisStage_ != null)
			{
				Diagnostics.Error.stop("there is one stage visibled yet");
				hide();
			}

			foreach(var i in avatars) { i.setVisible(true); }
			curVisStage_ = getStage(stageName);
			// An unregistered name leaves curVisStage_ null, so Visible stays false.
			if(curVisStage_ == null) { return; }

			curVisStage_.show(avatars);
		}

		public Avatar[] hide()
		{
			if(curVisStage_ == null)
			{
				Diagnostics.Error.warn("there is no stage visibled");
				return Container.Statics.empAry<Avatar>();
			}

			// The stage returns its avatars detached. They are hidden here and handed back, so the
			// caller can reuse them in the next show.
			var avatars = curVisStage_.hide();
			foreach(var i in avatars) { i.setVisible(false); }
			curVisStage_ = null;
			return avatars;
		}

		public void update()
		{
			if(curVisStage_ == null) { return; }

			curVisStage_.update(Stage.getViewportRectFromRectTransform(rectTransform, rootCanvas_));
		}

		public void lateUpdate()
		{
			if(curVisStage_ == null) { return; }

			curVisStage_.lateUpdate();
		}

		public int getAvatarCount(string stageName)
		{
			var stage = getStage(stageName);
			return stage?.AvatarCount ?? 0;
		}

		private Stage getStage(string name)
		{
			Stage stage;
			if(!stages_.TryGetValue(name, out stage))
			{
				Diagnostics.Error.stop("the stage is not registered:" + name);
				return null;
			}

			return stage;
		}
	}
}
