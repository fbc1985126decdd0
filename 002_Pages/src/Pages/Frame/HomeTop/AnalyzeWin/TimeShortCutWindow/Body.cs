/*
 * Shows a dialog for skipping the remaining analysis time, pricing the skip in gems and in tickets
 * from one or more end timestamps. create opens the window through SimpleWindow and runs setup on
 * the Body, which stores the timestamps and ticket count and wires the three buttons. Update
 * recomputes both costs every frame from the server clock to refresh the text and button states.
 * onSubmit receives the chosen cost with true for the gem path or false for the ticket path.
 */
using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;
using Timer;
using Common.ResourceIcon;

namespace Pages.Frame.HomeTop.AnalyzeWin.TimeShortCutWindow
{
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/TimeShortCutWindow/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField]
		private UITextEx remain_;

		[SerializeField]
		private UIButtonEx closeBtn_;

		[SerializeField]
		private UIButtonEx submitBtn_;

		[SerializeField]
		private UIButtonEx ticketBtn_;

		[SerializeField]
		private Handler ticketIcon_;

		private long[] remainBulk_;

		private long ticketAmount_;

		/// <summary>
		/// Ticket whose icon is shown; its id is resolved once per instance with StrId.cnv.
		/// </summary>
		private uint ticketId_ = (uint)StrId.cnv("ticket_010_01");

		/// <summary>
		/// Convenience overload that wraps a single end timestamp in a one-element array.
		/// </summary>
		public static void create(long remain, long ticketAmount, Action<int, bool> onSubmit = null)
		{
			Body.create(new long[]
			{
				remain
			}, ticketAmount, onSubmit);
		}

		public static void create(long[] remain, long ticketAmount, Action<int, bool> onSubmit = null)
		{
			SimpleWindow.create(FramePageController.WindowRoot, "AnalyzeTimeShortCutWin", new Vector2?(new Vector2(678f, 466f)), FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1, delegate(SimpleWindow a)
			{
				a.close(false, null, true);
			}, false, false, delegate(SimpleWindow.BodyBase ret)
			{
				((Body)ret).setup(remain, ticketAmount, onSubmit);
			}, -1);
		}

		private void setup(long[] remain, long ticketAmount, Action<int, bool> onSubmit)
		{
			this.remainBulk_ = remain;
			this.setupTicket(ticketAmount);
			this.setupButton(onSubmit);
		}

		private void setupTicket(long ticketAmount)
		{
			this.ticketIcon_.reset(this.ticketId_);
			this.ticketAmount_ = ticketAmount;
		}

		private void setupButton(Action<int, bool> onSubmit)
		{
			this.closeBtn_.onClick.AddListener(delegate
			{
				base.close(null, false);
			});
			this.submitBtn_.onClick.AddListener(delegate
			{
				int cost = this.calcGemCost();
				// Without enough gems, the window stays open and onSubmit is called right away
				// with the gem flag. With enough gems, a yes/no dialog shows the cost, current
				// gems and gems left, and only Yes closes this window and calls onSubmit.
				if (UserStatus.Instance.resource.Gem < cost)
				{
					if(onSubmit != null)
					{
						onSubmit(cost, true);
					}
				}
				else
				{
					SimpleDialog.createYesNo(this.Parent.transform.parent as RectTransform, null, string.Format(Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_TIME_SHORTCUT_CONFIRM"), new object[]
					{
						cost,
						UserStatus.Instance.resource.Gem,
						UserStatus.Instance.resource.Gem - cost
					}), (SimpleDialog _) => {
						base.close(null, false);
						if (onSubmit != null)
						{
							onSubmit(cost, true);
						}
						return true; }, (SimpleDialog _) => {
							return true; }, null, -1);
				}
			});
			this.ticketBtn_.onClick.AddListener(delegate
			{
				base.close(null, false);
				if(onSubmit != null)
				{
					onSubmit(this.calcTicketCost(), false);
				}
			});
		}

		/// <summary>
		/// Time from now on the server clock to remainAt, both as UTC; the result is negative once
		/// remainAt has passed.
		/// </summary>
		private TimeSpan calcRemain(long remainAt)
		{
			return Statics.uts2UtcTime(remainAt).Subtract(Statics.uts2UtcTime(ServerClock.CurrentUTS));
		}

		/// <summary>
		/// For each entry, rounds the remaining minutes up and then ceiling-divides by
		/// analyzeMinutePerPrice. Example with 5 minutes per gem: 7.2 minutes gives 8, then (8+4)/5
		/// = 2 gems. An entry already past by 3 minutes gives (-3+4)/5 = 0 and adds nothing. Zero
		/// timestamps are skipped.
		/// </summary>
		private int calcGemCost()
		{
			int total = 0;
			long[] remains = this.remainBulk_;
			for (int i = 0; i < remains.Length; i++)
			{
				long remainAt = remains[i];
				if (remainAt != 0L)
				{
					TimeSpan remain = this.calcRemain(remainAt);
					DefinesTableAccessor definesTableAccessor = DefinesTableAccessor.InstanceOrNull;
					int cost = (Mathf.CeilToInt((float)remain.TotalMinutes) + definesTableAccessor.analyzeMinutePerPrice - 1) / definesTableAccessor.analyzeMinutePerPrice;
					if (cost > 0)
					{
						total += cost;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Same rounding as calcGemCost, but divided by analyzeMinutePerTicket.
		/// </summary>
		private int calcTicketCost()
		{
			int total = 0;
			long[] remains = this.remainBulk_;
			for (int i = 0; i < remains.Length; i++)
			{
				long remainAt = remains[i];
				if (remainAt != 0L)
				{
					TimeSpan remain = this.calcRemain(remainAt);
					DefinesTableAccessor definesTableAccessor = DefinesTableAccessor.InstanceOrNull;
					int cost = (Mathf.CeilToInt((float)remain.TotalMinutes) + definesTableAccessor.analyzeMinutePerTicket - 1) / definesTableAccessor.analyzeMinutePerTicket;
					if (cost > 0)
					{
						total += cost;
					}
				}
			}
			return total;
		}

		private void Update()
		{
			CatalogTableAccessor catalogTableAccessor = CatalogTableAccessor.InstanceOrNull;
			TimeSpan totalRemain = TimeSpan.Zero;
			long[] remains = this.remainBulk_;
			for (int i = 0; i < remains.Length; i++)
			{
				long remainAt = remains[i];
				// Unlike the cost loops, only positive timestamps count toward the displayed total
				// minutes.
				if (remainAt > 0L)
				{
					TimeSpan remain = this.calcRemain(remainAt);
					TimeSpan roundedRemain = TimeSpan.FromMinutes((double)Mathf.CeilToInt((float)remain.TotalMinutes));
					if (roundedRemain.TotalMinutes > 0.0)
					{
						totalRemain = totalRemain.Add(roundedRemain);
					}
				}
			}
			int gemCost = this.calcGemCost();
			int ticketCost = this.calcTicketCost();
			this.remain_.text = string.Format(Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_TIME_SHORTCUT"), new object[]
			{
				(totalRemain.TotalMinutes <= 0.0) ? 0 : Mathf.CeilToInt((float)totalRemain.TotalMinutes),
				gemCost,
				gemCost > UserStatus.Instance.resource.Gem ? "#e24856" : "#ff0000",
				ticketCost,
				ticketCost > this.ticketAmount_ ? "#e24856" : "#ff0000",
				UserStatus.Instance.resource.Gem,
				this.ticketAmount_
			});
			// Disables the ticket button when its cost exceeds the held tickets, and both buttons
			// once neither cost is above zero.
			if (ticketCost > this.ticketAmount_)
			{
				this.ticketBtn_.interactable = false;
			}
			if (gemCost <= 0 && ticketCost <= 0)
			{
				this.submitBtn_.interactable = false;
				this.ticketBtn_.interactable = false;
			}
		}

		private void OnDestroy()
		{
			this.remainBulk_ = null;
		}
	}
}
