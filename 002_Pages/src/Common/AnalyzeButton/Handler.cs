using System;
using UnityEngine;

namespace Common.AnalyzeButton
{
	/// <summary>
	/// 分析ボタン: opens the analyze window from a page (unless analysis is suppressed) and tells the
	/// page when the window opens and closes.
	/// </summary>
	[AddComponentMenu("Common/AnalyzeButton/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] private global::UI.UIButtonEx button_ = null;

		public Action OnWindowOpen;
		public Action OnWindowClose;

		public bool Interactable
		{
			get { return button_.interactable; }
			set { button_.interactable = value; }
		}

		private void Awake()
		{
			button_.onClick.AddListener(() =>
			{
				if (!Suppression.Instance.isEnable(Suppression.Mode.Analyze))
				{
					var param = Suppression.Instance.getParam(Suppression.Mode.Analyze);
					Toast.Root.show(Toast.Mode.Light, param?.Message ?? Configs.getMessageStr("SYSTEM_MSG_SPR_ANA"));
					return;
				}
				OnWindowOpen?.Invoke();
				Pages.Frame.HomeTop.AnalyzeWin.AnalyzeWindow.create(Game.TexManager, _ => OnWindowClose?.Invoke());
			});
		}
	}
}
