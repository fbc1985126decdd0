/*
 * Shows one stat of a character as a title, an optional icon and a value, and plays a flip
 * animation when prmType is changed from outside. init draws at once and sets the timer to the
 * full length, so no flip plays. update restarts the timer on a type change and runs the flip
 * until the timer reaches fadeTLen_.
 */
using UnityEngine;

namespace Pages {
namespace Frame {
namespace GachaTop {
namespace SubPages {
namespace GachaView {
namespace MonitorUI {
namespace Normal {

[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Normal/OnePrmBlock")]
public sealed class OnePrmBlock : MonoBehaviourEx {


	public enum PrmType {
		Hp,
		LAtk,
		SAtk,
		Def,
		Spd,
		Cost,
	}


	[SerializeField]
	private UI.UITextEx title_;


	[SerializeField]
	private UI.UIImageEx icon_;


	[SerializeField]
	private UI.UITextEx value_;


	[SerializeField]
	private Sprite[] sprites_;


	[SerializeField]
	private float fadeTLen_ = 1.0f;


	[SerializeField]
	private float ttlPosWithIcon_ = 40.4f;


	[SerializeField]
	private float ttlPosNoIcon_ = 8.9f;


	public PrmType prmType;


	private UserData.Chara chara_;


	private PrmType lastPrmType_;


	private float timeCnt_;


	private bool iconVis_;


	public void init(
		UserData.Chara chara,
		PrmType prmType
	) {
		this.chara_ = chara;
		this.prmType = this.lastPrmType_ = prmType;
		this.refreshView();
		this.timeCnt_ = this.fadeTLen_;
		this.icon_.gameObject.SetActive(this.iconVis_);
		this.title_.gameObject.SetActive(true);
		this.value_.gameObject.SetActive(true);
		this.rectTransform.localScale = Vector3.one;
	}


	public void update(float dt) {
		// Does nothing until init has given a character.
		if (this.chara_ == null) {
			return;
		}

		if (this.lastPrmType_ != this.prmType) {
			this.lastPrmType_ = this.prmType;
			this.timeCnt_ = 0.0f;
		}

		if (this.timeCnt_ < this.fadeTLen_) {
			// update.
			{
				// Progress is mapped onto a rate from 0 to 4; the new content is drawn only in the
				// frame where the rate first crosses 1.
				var rate0 = PMath.NTweener.easeInOutQuart(0.0f, 4.0f, this.timeCnt_ / this.fadeTLen_);
				this.timeCnt_ += dt;
				var rate1 = PMath.NTweener.easeInOutQuart(0.0f, 4.0f, this.timeCnt_ / this.fadeTLen_);
				if (rate0 < 1.0f && 1.0f <= rate1) {
					this.refreshView();
				}

				if (this.timeCnt_ < this.fadeTLen_) {
					// Contents are hidden while the rounded rate is odd: shown below 0.5, hidden
					// from 0.5 to 1.5, shown to 2.5, hidden to 3.5, then shown, so the refresh at
					// 1 happens while hidden.
					var vis = (((int)(rate1 + 0.5f)) % 2) == 0;
					this.icon_.gameObject.SetActive(vis && this.iconVis_);
					this.title_.gameObject.SetActive(vis);
					this.value_.gameObject.SetActive(vis);
					// The y scale is |cos(pi * rate)|, which reaches zero at each visibility
					// switch, giving four flips.
					this.rectTransform.localScale = new Vector3(1.0f, Mathf.Abs(Mathf.Cos(rate1 * (float)System.Math.PI)), 1.0f);
				} else {
					this.icon_.gameObject.SetActive(this.iconVis_);
					this.title_.gameObject.SetActive(true);
					this.value_.gameObject.SetActive(true);
					this.rectTransform.localScale = Vector3.one;
				}
			}
		}
	}
	
	
	private void refreshView() {
		var message = MessageTableAccessor.Instance;
		// sprites_ is indexed by the enum value and needs an entry for each type; a null entry
		// hides the icon and moves the title to ttlPosNoIcon_.
		var sprite = this.sprites_[(int)this.prmType];
		var ttlPos = this.title_.rectTransform.anchoredPosition;

		if (sprite == null) {
			this.iconVis_ = false;
			ttlPos.x = this.ttlPosNoIcon_;
		} else {
			this.iconVis_ = true;
			this.icon_.sprite = sprite;
			this.icon_.SetNativeSize();
			ttlPos.x = this.ttlPosWithIcon_;
		}

		this.title_.rectTransform.anchoredPosition = ttlPos;

		switch (this.prmType) {
		case PrmType.Hp:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_HP");
			this.value_.text = this.chara_.LvData.Hp.ToString();
			break;
		case PrmType.LAtk:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_LATK");
			this.value_.text = this.chara_.LvData.LAtk.ToString();
			break;
		case PrmType.SAtk:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_SATK");
			this.value_.text = this.chara_.LvData.SAtk.ToString();
			break;
		case PrmType.Def:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_DEF");
			this.value_.text = this.chara_.LvData.Def.ToString();
			break;
		case PrmType.Spd:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_SPD");
			this.value_.text = this.chara_.LvData.Spd.ToString();
			break;
		case PrmType.Cost:
			this.title_.text = message.getMessage("P_GCH_MSG_TOP_PRMPNL_COST");
			this.value_.text = this.chara_.LvData.Cost.ToString();
			break;
		default:
			Diagnostics.Error.warn();
			break;
		}
	}
}

}
}
}
}
}
}
}
