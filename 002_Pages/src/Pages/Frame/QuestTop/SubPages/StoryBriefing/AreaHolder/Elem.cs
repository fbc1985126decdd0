/*
 * An area row whose icon reports selection to the owning ScrollHolder. Selecting sends this row
 * with the icon's attribute, and deselecting sends null with an empty attribute; both use index
 * -1.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AreaHolder
{
	using Sub.UI.FastScrollHolder;
	using UnityEngine;

	/// <summary>
	/// One area: number, recommended level and its weak-attribute icon; tapping the icon selects
	/// the area (-1) or clears it (-2) through the holder.
	/// </summary>
	public sealed class Elem : ElementBase<ElemInfo>
	{
		[SerializeField] private OneIcon icon_ = default;
		[SerializeField] private UI.UIGraphicPointerInsideChecker iconPtr_ = default;
		[SerializeField] private UI.NumericText.Root areaNo_ = default;
		[SerializeField] private GameObject lvRoot_ = default;
		[SerializeField] private UI.NumericText.Root lv_ = default;

		public void firstInitialize(TexClusterForImage.ManagerRoot texMngr)
		{
			icon_.setup(texMngr, EnemyparameterTableAccessor.WeakAttr.createAsEmpty());
		}

		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			icon_.reset(elemInfo.iconName, elemInfo.loadDelay, elemInfo.mapWeakAttr, (isSel, attr) =>
				((ScrollHolder)Parent).onSelected(isSel ? this : null, -1, isSel ? attr : EnemyparameterTableAccessor.WeakAttr.createAsEmpty()));
			// areaNo is zero-based, so area 0 shows as 1.
			areaNo_.setValue(elemInfo.areaNo + 1);
			// A negative lv hides the level root, although the value is still written.
			lvRoot_.SetActive(elemInfo.lv >= 0);
			lv_.setValue(elemInfo.lv);
			// SelIdx -2 shows the icon as not selected; any other value, -1 included, shows it as
			// selected.
			icon_.setSelected(elemInfo.SelIdx != -2);
		}

		public void select(int selIdx)
		{
			Info?.selected(selIdx);
			icon_.setSelected(selIdx != -2);
		}

		public override void update(float dt)
		{
			base.update(dt);
			icon_.update(dt, iconPtr_ != null && iconPtr_.IsPointerInside);
		}
	}
}
