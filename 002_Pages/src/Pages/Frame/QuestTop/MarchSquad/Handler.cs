/*
 * Creates the squad `Body` from a prefab under `winParent_`, falling back to its own transform,
 * and forwards calls to it. The `show`, `hide`, `updateParam` and `requestEffect` calls do nothing
 * until `setup` has finished, because `isSetup_` is set only at its end. An optional cancel button
 * leaves edit mode without saving, with a toast only when edit mode was active. The `Visible` and
 * `IsEditMode` properties report false while no `Body` exists.
 */
namespace Pages.Frame.QuestTop.MarchSquad
{
	using UnityEngine;
	using TexClusterForImage;
	using Btl;
	using System;
	using Common;
	using UI;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
	
	[AddComponentMenu("Pages/Frame/QuestTop/MarchSquad/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField]
		private RectTransform winParent_;
		
		[SerializeField]
		private Body bodyPrefab_;
		
		[SerializeField]
		private GameObject bg_ = null;
		
		[SerializeField]
		private UIButtonEx cancel_ = null;

		private bool isSetup_ = false;
		
		private Func<Data> getMarchData_ = null;
	
		
		public bool Visible
		{
			get { return this.body_?.Visible ?? false; }
		}
		
		public bool IsEditMode
		{
			get { return this.body_?.IsEditMode ?? false; }
		}
		
		private Body body_ = null;

		#region Methods
		
		public void setup(ManagerRoot texManager, Func<Data> getMarchData,
			Action<bool> onSwitchEditMode,
			Action onSubmit)
		{
			// 親が無い場合は自身を親とする.
			if (null == this.winParent_)
				this.winParent_ = this.rectTransform;

			this.getMarchData_ = getMarchData;
			
			// 詳細ボディからセットアップ.
			this.body_ = Instantiate(this.bodyPrefab_, this.winParent_, false);
			// The `Body` receives the same data delegate and callbacks, so its edit-mode and
			// submit events go straight to the caller.
			this.body_.setup(texManager, getMarchData, onSwitchEditMode, onSubmit);
			
			// キャンセル.
			if(this.cancel_ != null)
			{
				// `editModeForceClose` does nothing outside edit mode, so tapping cancel then has
				// no effect on the squad.
				this.cancel_.onClick.AddListener(() =>
				{
					if (null == this.body_) return;
					if (this.body_.IsEditMode)
					{
						Common.Toast.Root.show(
							Common.Toast.Mode.Normal,
							Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_EDIT_CANCELL_TOAST"));
					}
					this.body_.editModeForceClose();
				});
			}

			this.isSetup_ = true;
		}

		// 情報を更新する.
		public void updateParam(Stock[] preStocks)
		{
			if (! this.isSetup_) return;
			
			this.body_.updateParam(preStocks);
		}

		// 回復のリクエストをセットする.
		public void requestEffect(bool b)
		{
			if (! this.isSetup_) return;
			
			this.body_.requestEffect(b);
		}

		public void show()
		{
			if (! this.isSetup_) return;
			this.body_.show();
		}
		
		public void hide()
		{
			if (! this.isSetup_) return;
			this.body_.hide();
		}
		
		public void setBgEnabled(bool b)
		{
			// The background is optional, and the call is ignored when none is assigned.
			if(this.bg_ == null)
				return;

			this.bg_.SetActive(b);
		}
		
		public void setTgtWeakAttr(EnemyparameterTableAccessor.WeakAttr selWeakAttr)
		{
			// This guard checks `body_` rather than `isSetup_`, so it works as soon as the `Body`
			// is instantiated.
			if (null == this.body_) return;
			
			this.body_.setTgtWeakAttr(selWeakAttr);
		}
		
		#endregion Methods
	}
}
