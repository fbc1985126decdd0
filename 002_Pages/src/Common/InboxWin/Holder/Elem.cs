/*
 * Inbox list row: reset fills the name and description from its ElemInfo and clears the timer
 * text, and Update then rewrites the timer label every frame from the entry's expiry and the
 * server clock. Catalog categories ExpPresent, ExpTicket and PromoTicket use the expire color and
 * expire messages; every other category uses the normal ones.
 */
using System;
using UnityEngine;
using UI;
using Sub.UI.FastScrollHolder;

namespace Common.InboxWin.Holder
{
	// inbox holder control elem.
	// create from prefab.
	[AddComponentMenu("Common/InboxWin/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		// private member
		[SerializeField]
		private UITextEx nameLbl_;

		[SerializeField]
		private UITextEx descLbl_;

		[SerializeField]
		private UITextEx timerLbl_;

		[SerializeField]
		private Color normalColor_ = Color.black;

		[SerializeField]
		private Color expireColor_ = Color.red;

		// method
		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);

			this.nameLbl_.text = elemInfo.name;
			this.descLbl_.text = elemInfo.desc;
			this.timerLbl_.text = string.Empty;
		}

		/// <summary>
		/// Runs every frame and returns early until reset has supplied an info.
		/// </summary>
		private void Update()
		{
			// null check
			if(this.elemInfo_ == null) { return; }

			MessageTableAccessor mTbl = MessageTableAccessor.Instance;

			// timer operation
			if(this.elemInfo_.expireAt != null) {
				DateTimeOffset curUtcTime = Timer.Statics.uts2JPTime(this.elemInfo_.expireAt.Value);
				DateTimeOffset curServerJPTime = Timer.ServerClock.CurrentJP;
				// Remaining time is measured with both sides in Japan time, the stored expiry
				// value being converted first.
				TimeSpan time = curUtcTime - curServerJPTime;

				switch(CatalogTableAccessor.Instance.get(this.elemInfo_.cId).category) {
				case CatalogTableAccessor.Category.ExpPresent:
				case CatalogTableAccessor.Category.ExpTicket:
				case CatalogTableAccessor.Category.PromoTicket:
					// ---------- expire timer ---------
					this.timerLbl_.color = this.expireColor_;
					// Days and hours round down while minutes round up: 1.5 days shows 1 day, 23.5
					// hours shows 23 hours, and 59.5 minutes shows 60 minutes. Exactly one hour or
					// less falls through to minutes, and zero or negative time shows the over
					// text.
					if (time.TotalDays > 1) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_EXPIRE_TTL_DAY"), Mathf.FloorToInt((float)time.TotalDays));
					} else if (time.TotalHours > 1) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_EXPIRE_TTL_HOUR"), Mathf.FloorToInt((float)time.TotalHours));
					} else if (time.TotalMinutes > 0) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_EXPIRE_TTL_MIN"), Mathf.CeilToInt((float)time.TotalMinutes));
					} else {
						this.timerLbl_.text = mTbl.getMessage("INBOX_MSG_EXPIRE_TTL_OVER");
					}
					break;
				default:
					// ---------- timer ----------
					this.timerLbl_.color = this.normalColor_;
					// cal. t.string.
					if (time.TotalDays > 1) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_TIMER_TTL_DAY"), Mathf.FloorToInt((float)time.TotalDays));
					} else if (time.TotalHours > 1) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_TIMER_TTL_HOUR"), Mathf.FloorToInt((float)time.TotalHours));
					} else if (time.TotalMinutes > 0) {
						this.timerLbl_.text = string.Format(mTbl.getMessage("INBOX_MSG_TIMER_TTL_MIN"), Mathf.CeilToInt((float)time.TotalMinutes));
					} else {
						this.timerLbl_.text = mTbl.getMessage("INBOX_MSG_TIMER_TTL_OVER");
					}
					break;
				}
			} else {
				// Entries without an expiry show the no-timer text.
				this.timerLbl_.text = mTbl.getMessage("INBOX_MSG_TIMER_TTL_NON");
			}
		}
	}
}
