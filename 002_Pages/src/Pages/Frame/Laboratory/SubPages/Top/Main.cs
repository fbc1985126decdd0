/*
 * Laboratory top page: setup binds each of the five entry buttons to the navigation action it is
 * given. It leaves the inheritance and memoca buttons non-interactable until their tutorial unlock
 * flags are finished.
 */
using System;
using UnityEngine;
using Common.PageLayout;
using TexClusterForImage;

namespace Pages.Frame.Laboratory.SubPages.Top
{
	/// <summary>
	/// ラボのトップ：強化・改造・継承・メモカ・売却への入口
	/// </summary>
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Top/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "LaboratorySubPageTop"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return null; } }
			public override string Title { get { return nmlTitle("LABORATORY"); } }
		}

		[SerializeField] private UI.UIButtonEx strengthenBtn_ = null;
		[SerializeField] private UI.UIButtonEx remodelBtn_ = null;
		[SerializeField] private UI.UIButtonEx inheritanceBtn_ = null;
		[SerializeField] private UI.UIButtonEx memocaBtn_ = null;
		[SerializeField] private UI.UIButtonEx saleBtn_ = null;

		/// <summary>
		/// The shared frame's submit button stays hidden on this page.
		/// </summary>
		public override bool IsVisibleSubmitBtn { get { return false; } }

		public void setup(ManagerRoot texManager, Action toStrengthen, Action toRemodel, Action toInheritance, Action toMemoca, Action toSale)
		{
			var td = UserStatus.Instance.tutorialData;
			bind(strengthenBtn_, toStrengthen);
			bind(remodelBtn_, toRemodel);
			bind(inheritanceBtn_, toInheritance);
			bind(memocaBtn_, toMemoca);
			bind(saleBtn_, toSale);
			// 継承とメモカはチュートリアルで解放されるまで押せない
			inheritanceBtn_.interactable = td.isFinishedFlag("labo_inheri_unlock");
			memocaBtn_.interactable = td.isFinishedFlag("labo_mmc_unlock");
		}

		/// <summary>
		/// Each tap first plays the positive button sound, then runs the action. proc is invoked
		/// without a null check, so every action passed to setup must be non-null.
		/// </summary>
		private static void bind(UI.UIButtonEx btn, Action proc)
		{
			btn.onClick.AddListener(() =>
			{
				Sound.Player.playSE("button_positive");
				proc();
			});
		}
	}
}
