/*
 * One day cell of the login bonus window. setup picks a look (normal, rich or package) from the
 * reward count and rich type, loads the icon or hands the rewards to a Package, and stores a
 * status from comparing the day with the user's progress. setupInner fills a package child and the
 * parameterless setup hides the cell. The chosen look and status are kept as two integers that
 * effect writes into the Animator, while completed days write their status at setup.
 */
using System;

using UnityEngine;

namespace Common.LoginBonusWin
{
	/**
	 * ログインボーナス用のエレメント
	 */
	public class Elem : MonoBehaviourEx
	{
		public enum Mode
		{
			None,	// なにもしない
			Normal,	// 通常
			Rich,	// 豪華に見せる
			Package,	// セット物
			Innner,	// セット物配下
		}

		[SerializeField]
		private GameObject obj_;

		[SerializeField]
		private Animator anim_;

		[SerializeField]
		private CatalogIcon.AutoHandler icon_;

		[SerializeField]
		private global::UI.UIGraphicPointerInsideChecker insideChecker_;

		[SerializeField]
		private global::UI.UIButtonEx btn_;

		[SerializeField]
		private GameObject packageObj_;

		[SerializeField]
		private global::UI.UITextEx day_;
        
		/// <summary>
		/// Decoration object that is active only when the cell's mode equals its configured mode,
		/// so each mode shows just its own pieces.
		/// </summary>
		[Serializable]
		private class TglObj
		{
			[SerializeField]
			private GameObject obj_;

			[SerializeField]
			private Mode mode_ = Mode.Normal;

			public void setup(Mode mode)
			{
				if(obj_ == null) { return; }
				obj_.SetActive((mode == mode_));
			}
		}

		[SerializeField]
		private TglObj[] tglObj_;

		[SerializeField]
		private GameObject[] particleRoot_;

		public bool IsPointerInside { get { return insideChecker_.IsPointerInside; } }

		/// <summary>
		/// Catalog id of the single reward; 0 for hidden and package cells, which tells
		/// Body.showDetailWin there is nothing to open.
		/// </summary>
		public uint Id { get; private set; }

		public long Level { get; private set; }

		public long Amount { get; private set; }

		public global::UI.UIButtonEx Btn { get { return btn_; } }

		/* アニメ進行 */
		private static int animTrans_g = 0;	//変更
		private static int animClose_g = 0;	//ウィンドウを閉じる
		private static int animStatus_g = 0;	//状態
		/// <summary>
		/// Both values are computed during setup but reach the Animator only through effect, except
		/// that completed days also write the status at setup.
		/// </summary>
		private int transId_ = 0;
		private int statusId_ = 0;

		/**
		 * 表示セットアップ
		 */
		public void setup(
			TexClusterForImage.ManagerRoot texMgr,
			WebApi.Decoder.CommonRewardType[] rewards,
		 	long userProgress,
			int index,
			int richType,
			bool isReplay,
			Body.Package package)
		{
			calcAnimHash();

			obj_.SetActive(true);
			if(!icon_.IsInitialized)
			{
				icon_.setup(texMgr);
			}

			var mode = Mode.Normal;
			// A rich type of 1 picks the rich look; any other value stays normal, and a day with
			// several rewards overrides both with Package.
			if(richType == 1)	// 豪華
			{
				mode = Mode.Rich;
			}

			// Several rewards make a package cell: its own ids are zeroed and the button is
			// hidden, so taps open nothing, and the rewards are shown by the package elements
			// instead.
			if(1 < rewards.Length)
			{
				Id = 0;
				Level = 0;
				Amount = 0;
				mode = Mode.Package;

				if(btn_ != null) { btn_.gameObject.SetActive(false); }

				if(null != packageObj_)
				{
					packageObj_.SetActive(true);
				}
				package_ = package;
				// The package gets the same day index, so its children share this day's status.
				package_?.setup(texMgr, rewards, userProgress, index, isReplay);
			}
			else
			{
				Id = StrId.cnv(rewards[0].CatalogId);
				// A missing level counts as 1.
				Level = rewards[0].Level ?? 1;
				Amount = rewards[0].Amount;

				if(btn_ != null) { btn_.gameObject.SetActive(true); }

				icon_.load(Id,  Amount);
				if(null != packageObj_) { packageObj_.SetActive(false); }
				package_ = null;
			}

			// index is 0-based and days are 1-based, so index 0 is day 1.
			int dayCount = index + 1;
			if(null != day_)
			{
				day_.text = string.Format(
					Configs.getMessageStr("EVENT_LOGIN_MSG_DAY_LBL"),
					dayCount);
			}
			
			setupStatus(dayCount, userProgress, isReplay);
			setupMode(mode);

			// Past days write their status at once and turn off the icon body, so they look
			// finished before the entrance effect runs.
			if(dayCount < userProgress)
			{
				icon_.Body.isValid = false;
				anim_.SetInteger(animStatus_g, statusId_);
			}
		}

		/**
		 * 正しいIndexで表示
		 */
		public void setupInner(
			TexClusterForImage.ManagerRoot texMgr,
			WebApi.Decoder.CommonRewardType reward,
		 	long userProgress,
			int index,
			bool isReplay)
		{
			calcAnimHash();

			obj_.SetActive(true);

			if(!icon_.IsInitialized)
			{
				icon_.setup(texMgr);
			}
			// Package children never hold a nested package, so a stale reference from an earlier
			// setup is dropped.
			package_ = null;

			Id = StrId.cnv(reward.CatalogId);
			Amount = reward.Amount;

			icon_.load(Id, Amount);

			int dayCount = index + 1;
			setupStatus(dayCount, userProgress, isReplay);
			setupMode(Mode.Innner);

			if(dayCount < userProgress)
			{
				icon_.Body.isValid = false;
				anim_.SetInteger(animStatus_g, statusId_);
			}
		}

		/**
		 * 非表示
		 */
		public void setup()
		{
			calcAnimHash();

			Id = 0;
			Amount = 0;
			obj_.SetActive(false);
			package_ = null;
			// A hidden cell gets status 0 and, through setupMode, a trans value of 10.
			statusId_ = 0;

			setupMode(Mode.None);
		}

		/**
		 * 演出開始
		 */
		public void effect()
		{
			// Starts the cell's animation by writing the stored trans and status values.
			anim_.SetInteger(animTrans_g, transId_);
			anim_.SetInteger(animStatus_g, statusId_);
		}

		public void effectClose()
		{
			anim_.SetTrigger(animClose_g);
		}

		public void setParticleVis(bool vis)
		{
			foreach(GameObject go in particleRoot_)
			{
				if(go == null){ continue; }
				go.SetActive(vis);
			}
		}

		private void calcAnimHash()
		{
			if(animTrans_g == 0)
			{
				animTrans_g = Animator.StringToHash("Trans");
			}
			if(animClose_g == 0)
			{
				animClose_g = Animator.StringToHash("Close");
			}
			if(animStatus_g == 0)
			{
				animStatus_g = Animator.StringToHash("Status");
			}
		}

		/**
		 * 装飾オブジェクト設定
		 */
		private void setupMode(Mode mode)
		{
			foreach(TglObj obj in tglObj_)
			{
				obj.setup(mode);
			}

			switch(mode)
			{
				// Trans values per mode: None 10, Normal 100, Rich 200, Package 300, Inner 400.
				case Mode.None: transId_ = 10;
					break;
				case Mode.Normal: transId_ = 100;
					break;
				case Mode.Rich: transId_ = 200;
					break;
				case Mode.Package: transId_ = 300;
					break;
				case Mode.Innner: transId_ = 400;
					break;
			}
		}

		/// <summary>
		/// Status from day versus progress. With progress 3, day 3 is current (10, or 40 on
		/// replay), day 4 and later are upcoming (20), and days 1 and 2 are done (30).
		/// </summary>
		private void setupStatus(int dayCount, long userProgress, bool replay)
		{
			if(dayCount == userProgress)
			{
				if(replay)
				{
					statusId_ = 40; // 現在(再生)
				}
				else
				{
					statusId_ = 10; // 現在
				}
			}
			else if(userProgress < dayCount)
			{
				statusId_ = 20; // 次以降
			}
			else if(dayCount < userProgress)
			{
				statusId_ = 30; // 完了
			}
			else
			{
				statusId_ = 0;
			}
		}

		/**
		 * アイコンパーティクル消去
		 */
		public void iconEffect()
		{
			icon_.Body.isValid = false;
		}

		/**
		 * 汎用
		 * アニメーション終了通知待ち
		 */
		private void animMoveNext()
		{

		}
		
		private Body.Package package_ = null;
		/// <summary>
		/// Plays the effect of the package child at idx; it does nothing when this cell has no
		/// package.
		/// </summary>
		private void animInnerEffect(int idx)
		{
			if(package_ == null) { return; }
			package_.playEffect(idx);
		}
	}
}
