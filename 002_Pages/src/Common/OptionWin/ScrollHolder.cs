/*
 * Lists option rows vertically; each row is described by an ElemInfo of type Label, Choice or
 * Blank. Elem turns an ElemInfo into a row by instantiating the matching serialized prefab inside
 * itself and sizing the row to match. Rows destroy that component whenever they are reset, freed
 * or destroyed, so a pooled row never holds two. For Choice rows, onChange applies the chosen
 * Setting.id and reports back its index in setting.
 */
using System;
using System.Collections.Generic;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using UnityEngine;

namespace Common.OptionWin
{
	/// <summary>
	/// オプションの行を縦に並べるリスト.
	/// </summary>
	[AddComponentMenu("Common/OptionWin/ScrollHolder")]
	public class ScrollHolder : ScrollHolderSingle<ScrollHolder.ElemInfo>
	{
		/// <summary>
		/// 選択肢: the value set on the option and its button label.
		/// </summary>
		public struct Setting
		{
			public readonly int id;
			public readonly string label;

			public Setting(int id, string label)
			{
				this.id = id;
				this.label = label;
			}
		}

		/// <summary>
		/// 行の情報.
		/// </summary>
		public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
		{
			public enum Type
			{
				Label,
				Choice,
				Blank,
			}

			public readonly Type type;
			public readonly string label;
			public readonly Setting[] setting;
			/// <summary>今の選択肢の setting での位置</summary>
			public int id;
			/// <summary>(選ばれた Setting.id, 選び終えた位置を返す先)</summary>
			public readonly Action<int, Action<int>> onChange;

			public ElemInfo(Type type, string label = null)
			{
				this.type = type;
				this.label = label;
			}

			/// <summary>
			/// 選択肢の行: current is the option's value, apply sets a chosen one.
			/// </summary>
			public ElemInfo(string label, int current, Action<int> apply, params Setting[] setting)
				: this(Type.Choice, label)
			{
				this.setting = setting;
				// A current value not found in setting falls back to the first choice. For
				// example, with settings 0 and 1 and a current value of 5, FindIndex returns -1
				// and id becomes 0.
				id = Math.Max(0, Array.FindIndex(setting, s => s.id == current));
				onChange = (sid, done) =>
				{
					// The option is changed before done runs. If sid is not in setting, done
					// receives -1.
					apply(sid);
					done(Array.FindIndex(setting, s => s.id == sid));
				};
			}
		}

		/// <summary>
		/// 一行: it makes the component of its row type from the prefabs.
		/// </summary>
		public class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
		{
			[SerializeField]
			private Label label_;
			[SerializeField]
			private BattleUICustom choice_;
			[SerializeField]
			private Blank blank_;
			[SerializeField]
			private float indent_ = 20.0f;

			private TexClusterForImage.ManagerRoot texClusterManager_;
			private DetailCompenent component_;

			public override void firstInitialize(Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
			{
				base.firstInitialize(slidableDirection, texClusterManager);
				texClusterManager_ = texClusterManager;
			}

			public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
			{
				var prefabs = new Dictionary<ElemInfo.Type, DetailCompenent>
				{
					{ ElemInfo.Type.Label, label_ },
					{ ElemInfo.Type.Choice, choice_ },
					{ ElemInfo.Type.Blank, blank_ },
				};
				// Removes the component left over from the row's previous use before the new one
				// is made.
				release();
				component_ = Instantiate<DetailCompenent>(prefabs[elemInfo.type]);
				component_.setup(texClusterManager_, indent_);
				// Passing false keeps the component's local layout values, and the next line puts
				// it at the row's origin.
				component_.rectTransform.SetParent(rectTransform, false);
				component_.rectTransform.anchoredPosition = Vector2.zero;
				component_.reset(this, elemInfo);
				// The row takes its size from the component, so Label, Choice and Blank rows can
				// each have their own size.
				rectTransform.sizeDelta = component_.elemSize();
				base.reset(parent, elemInfo);
			}

			protected override void onHolding(InputSystem.FingerInput.DraggedParam param)
			{
				base.onHolding(param);
				// Once the drag length, compared through its squared value, reaches
				// ShortTapMaxDragLengthScreen, the component's own drag state is reset.
				if (component_ != null && InputSystem.FingerInput.ShortTapMaxDragLengthScreen <= (param.dstPos - param.srcPos).sqrMagnitude)
				{
					component_.resetDrag();
				}
			}

			protected override void onFreed()
			{
				base.onFreed();
				release();
			}

			private void OnDestroy()
			{
				release();
			}

			private void release()
			{
				if (component_ != null)
				{
					Destroy(component_.gameObject);
					component_ = null;
				}
			}
		}

		[SerializeField]
		private Elem elementPrefab_;

		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			// Uses a top pivot, a scale of 1, a width of -1 so each row keeps its own width, and a
			// single column.
			setupCore(texManager, elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.BottomXBottomY, 1.0f, -1.0f, 1);
		}
	}
}
