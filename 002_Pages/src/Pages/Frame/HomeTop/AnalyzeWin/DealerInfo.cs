/*
 * One analysis slot. It combines a locally placed cube with the server state taken from
 * DealerOrderModel. The slot button is enabled only while a cube is placed, and the time-short
 * button only while the slot is Waiting. update turns a Waiting slot back to Empty once its end
 * time passes.
 */
using UnityEngine;
using UI;
using WebApi.Decoder;

namespace Pages.Frame.HomeTop.AnalyzeWin
{
	/// <summary>
	/// 分析スロット1つの表示. 置いたキューブ（まだ送っていない）と、サーバ側の状態（空き／ReadyAt まで分析中）を持つ.
	/// スロットのボタンはキューブが置いてある間だけ押せる（押すと外す）.
	/// </summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/DealerInfo")]
	public sealed class DealerInfo : MonoBehaviourEx
	{
		[SerializeField] private UIFlipButton btn_ = null;
		[SerializeField] private UIFlipButton timeShortBtn_ = null;
		[SerializeField] private Common.CatalogIcon.AutoHandler cubeIcon_ = null;
		[SerializeField] private CanvasGroup cubeAlpha_ = null;
		[SerializeField] private UITextEx remainLbl_ = null;
		[SerializeField] private GameObject waitingObj_ = null;
		[SerializeField] private GameObject chargeIcon_ = null;
		[SerializeField] private Animator anim_ = null;

		public int Index { get; private set; }
		public bool IsFirst { get; set; }
		public DealerOrderModel.DealerState Status { get; private set; }
		/// <summary>分析が終わる時刻（UTS）. 空きなら 0.</summary>
		public long Remain { get; private set; }
		/// <summary>置いたキューブのカタログ ID. 無ければ 0.</summary>
		public uint CubeUid { get; private set; }
		public UIFlipButton Btn { get { return btn_; } }
		public UIFlipButton TimeShortBtn { get { return timeShortBtn_; } }

		public void setup(int index, DealerOrderModel order, TexClusterForImage.ManagerRoot texMngr)
		{
			Index = index;
			cubeIcon_.setup(texMngr);
			// The server state is applied first, and then any placed cube is cleared, so a fresh
			// slot never starts with a cube.
			setState(order.state, order.readyAt);
			releaseCube();
		}

		public void forceDisable()
		{
			btn_.interactable = false;
			timeShortBtn_.interactable = false;
		}

		public bool isEmpty()
		{
			return Status == DealerOrderModel.DealerState.Empty;
		}

		public void setCube(uint catId)
		{
			CubeUid = catId;
			// Placing a cube enables the slot button; releaseCube disables it again.
			btn_.interactable = true;
			cubeIcon_.gameObject.SetActive(true);
			cubeIcon_.load(catId);
			cubeAlpha_.alpha = 1f;
		}

		public void releaseCube()
		{
			CubeUid = 0;
			btn_.interactable = false;
			cubeIcon_.release();
			cubeIcon_.gameObject.SetActive(false);
		}

		public void halfAlphaCube()
		{
			cubeAlpha_.alpha = 0.5f;
		}

		public void chargeIconOn(int amount)
		{
			chargeIcon_.SetActive(amount > 0);
		}

		public void chargeIconOff()
		{
			chargeIcon_.SetActive(false);
		}

		/// <summary>分析の演出. order は今回分析するスロットの中の順番.</summary>
		public void startAnalyze(int order)
		{
			anim_.SetInteger("Order", order);
			anim_.Play(Common.AnimNHash.Begin, 0, 0f);
		}

		public void endCharge()
		{
			chargeIconOff();
		}

		/// <summary>空きに戻す（置いたキューブも外す）.</summary>
		public void reset()
		{
			setState(DealerOrderModel.DealerState.Empty, 0);
			releaseCube();
		}

		/// <summary>サーバの注文で状態を置き換える（置いたキューブは外す）.</summary>
		public void reset(CommonAnalyzeOrderType order)
		{
			var m = new DealerOrderModel(order);
			setState(m.state, m.readyAt);
			releaseCube();
		}

		/// <summary>毎フレーム. 残り時間を出し、ReadyAt を過ぎたら空きに戻す.</summary>
		public void update()
		{
			if (Status != DealerOrderModel.DealerState.Waiting) return;
			// Remain holds the end time, not a duration, so it is compared with the current server
			// UTS.
			if (Remain <= Timer.ServerClock.CurrentUTS)
			{
				setState(DealerOrderModel.DealerState.Empty, 0);
				return;
			}
			// The label is refreshed each frame only while the slot is still Waiting.
			remainLbl_.text = Common.TimeG.ExpireChecker.getRemDuraStr(Remain);
		}

		private void setState(DealerOrderModel.DealerState state, long readyAt)
		{
			Status = state;
			Remain = readyAt;
			var waiting = state == DealerOrderModel.DealerState.Waiting;
			waitingObj_.SetActive(waiting);
			// Ties the time-short button to the Waiting state; forceDisable can still turn it off
			// afterwards.
			timeShortBtn_.interactable = waiting;
			remainLbl_.text = waiting ? Common.TimeG.ExpireChecker.getRemDuraStr(readyAt) : string.Empty;
		}
	}
}
