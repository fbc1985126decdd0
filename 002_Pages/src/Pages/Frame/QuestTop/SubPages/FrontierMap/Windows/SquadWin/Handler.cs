/*
 * Component that creates and drives the squad edit window. setup instantiates the Edit prefab
 * under winParent_ and passes on the texture manager, the march data getter and the submit
 * callback. Until setup has run, every other public call does nothing. Each call is then forwarded
 * to the edit window. show opens it only while the march has no progress state and hides it
 * otherwise.
 */
using System;
using Common;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
using Sub.UI;
using Sub.UI.SimpleWindow;
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/SquadWin/Handler")]
	public sealed class Handler : MonoBehaviourEx {
		[SerializeField] private RectTransform winParent_ = null;
		[SerializeField] private GameObject bg_ = null;
		[SerializeField] private Body bodyPrefab_ = null;
		[SerializeField] private Edit editPrefab_ = null;

		private  bool isSetup_ = false;

		private Func<Data> getMarchData_;
		private Body body_;
		private Edit edit_;

		public bool Visible { get { return body_?.Visible == true; } }

		public void setup(TexClusterForImage.ManagerRoot texManager,
			Func<Data> getMarchData,
			Action<UserData.Chara[]> onSubmitMarchMember)
		{
			getMarchData_ = getMarchData;
			edit_ = Instantiate<Edit>(editPrefab_, winParent_, false);
			edit_.setup(texManager, getMarchData, onSubmitMarchMember);
			isSetup_ = true;
		}
		public void reset()
		{
			if(!this.isSetup_) return;
			edit_.reset();
		}
		public void updateParam(March.Stock[] preStocks)
		{
			if(!isSetup_) return;
			edit_.updateParam(preStocks);
		}
		public void requestEffect(bool b)
		{
			if(!isSetup_) return;
			edit_.requestEffect(b);
		}
		public void show()
		{
			if(!isSetup_) return;
			// Once a march has a progress state, show closes the edit window instead of opening
			// it.
			if (getMarchData_().CurProgressState == Data.ProgressState.None)
			{
				edit_.show();
			}
			else
			{
				edit_.hide();
			}
		}
		public void hide()
		{
			if(!isSetup_) return;
			edit_.hide();
		}
	}
}
