/*
 * Tracks a weapon's energy and reload cycle for one unit's shot controller. setup must run first
 * to bind the unit and ShotCtrl and turn recovery times into per-second rates. Firing code buffers
 * consumption through expend, and update, called each frame, runs the recovery for the reload type
 * and then applies the buffer. When energy reaches zero the Shot command variation is switched to
 * the reload variation and the previous id is kept in prevVarId_ until completeReload or reset
 * switches it back. Manual weapons wait in WaitReload until reload is called, while Auto weapons
 * refill on their own.
 */
using UnityEngine;
using Btl.UnitCtrl;

namespace Btl {
/// <summary>
/// ショットリローダークラス
/// </summary>
public sealed class ShotReloader
{
	/// <summary>
	/// リロードタイプ
	/// </summary>
	public enum ReloadType {
		None	= 0,		// なし
		Auto	= 1,		// オート回復
		Manual	= 2			// マニュアル回復
	}

	/// <summary>
	/// リロード状態
	/// </summary>
	public enum State {
		Normal		= 0,	// 通常
		WaitReload	= 1,	// エネルギー切れ
		Reload		= 2,	// リロード中
		NotReady	= 3,	// 準備前
	}

	/// <summary>
	/// インスタンス
	/// </summary>
	public ShotReloader() {}

	private UnitBase parentUnit_;           // 親魔導兵
	private ShotCtrl shotCtrl_;             // ショットコントローラー参照
	private ReloadType reloadType_;         // リロードタイプ
	private State state_;                   // リロード状態
	private int reloadVarId_;               // リロード時のショットバリエーションID

	private float energy_;                  // 現在エネルギー(=攻撃が可能かどうかも)
	private float energyMax_ = 100f;        // 最大エネルギー

	private float recoverDelay_;            // 回復のディレイ
	private float recoverDelayMax_ = 0.5f;  // 回復の最大ディレイ

	/// <summary>
	/// After setup these two fields hold energy per second, not seconds.
	/// </summary>
	private float recoverSec_ = 25f;        // リロード時の回復時間
	private float recoverSecAuto_ = 20f;    // 自動回復時の回復時間

	private float expendValue_;             // 冷却用の消費量のバッファ.

    /// <summary>
    /// -1 means no variation is waiting to be restored.
    /// </summary>
    private int prevVarId_ = -1;            // 前回のバリエーションID

	/// <summary>
	/// 現在の状態取得.
	/// </summary>
	public State getState() { return state_; }
	/// <summary>
	/// エネルギー取得.
	/// </summary>
	public float Energy { get { return energy_; } }
	/// <summary>
	/// エネルギー最大値取得.
	/// </summary>
	public float EnergyMax { get { return energyMax_; } }
	/// <summary>
	/// リロードシステムを使う武器かどうか.
	/// </summary>
	public bool IsUseReloader { get { return (reloadType_ != ReloadType.None); } }
	/// <summary>
	/// エネルギーがないかどうか.
	/// </summary>
	public bool IsEmptyEnergy { get { return (energy_ <= 0); } }
	/// <summary>
	/// オーバーヒート中かどうか.
	/// </summary>
	public bool IsOverHeat { get { return (reloadType_ == ReloadType.Auto && state_ == State.Reload); } }
	/// <summary>
	/// マニュアルリロード時に、エネルギー切れが起きているかどうか.
	/// </summary>
	public bool IsWaitReload { get { return (reloadType_ == ReloadType.Manual && state_ == State.WaitReload); } }
	/// <summary>
	/// リロード中かどうか.
	/// </summary>
	public bool IsReload { get { return (reloadType_ == ReloadType.Manual && state_ == State.Reload); } }


	/// <summary>
	/// リロードタイプ取得
	/// </summary>
	public ShotReloader.ReloadType getReloadType() { return reloadType_; }

	/// <summary>
	/// エネルギー残量比を取得.
	/// </summary>
	public float getEnergyRatio()
	{
		// Avoids dividing by zero; after reset energyMax_ is 0 and the ratio reads as full.
		if (energyMax_ <= 0) {
			return 1.0f;
		}
		return (energy_ / energyMax_);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void setup(
		UnitBase parentUnit, ShotCtrl shotCtrl, ReloadType reloadType,
		int reloadVarId, float energyMax, Vector2 recoverSec, float recoverDelay)
	{
		parentUnit_     = parentUnit;
		shotCtrl_       = shotCtrl;
		reloadType_     = reloadType;
		reloadVarId_    = reloadVarId;
		// The weapon starts with full energy.
		energy_ = energyMax_ = energyMax;
		// Example: energyMax 100 with recoverSec.x 4 gives 25 energy per second, so a reload from
		// empty takes 4 seconds.
		recoverSec_     = energyMax / recoverSec.x;
		recoverSecAuto_ = energyMax / recoverSec.y;
		recoverDelayMax_= recoverDelay;
		recoverDelay_   = 0f;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void reset()
	{
		// The variation is restored while the references are still set and only if a swap is
		// pending.
		if (null != parentUnit_ && null != shotCtrl_ && (-1 != prevVarId_)) {
			shotCtrl_.setCommandVariation(parentUnit_, ShotDefine.CommandCategory.Shot, prevVarId_);
		}
		reloadType_   = ReloadType.None;
		state_        = State.Normal;
		reloadVarId_  = 0;
        prevVarId_    = -1;
		energy_       = 0f;
		energyMax_    = 0f;
		recoverDelayMax_ = 0f;
		recoverDelay_ = 0f;
		recoverSec_   = 0f;
		recoverSecAuto_ = 0f;
	}

	/// <summary>
	/// 更新するよ。
	/// </summary>
	public void update(float deltaTime)
	{
		// With type None the method returns before any recovery or consumption is applied.
		switch (reloadType_) {
		case ReloadType.Manual: updateRecoverTypeManual(deltaTime); break;
		case ReloadType.Auto: updateRecoverTypeAuto(deltaTime); break;
		default: return;
		}
		// Consumption runs after recovery, so energy spent this frame counts against the refilled
		// value.
		updateExpendEnergy();
	}

	/// <summary>
	/// 毎フレーム更新処理 - オートリロード.
	/// </summary>
	private void updateRecoverTypeAuto(float deltaTime)
	{
		// Auto reload has no waiting step, so WaitReload is treated as Reload.
		if (state_ == State.WaitReload) {
			state_ = State.Reload;
		}

		// 回復ディレイ待ち.
		recoverDelay_ = Mathf.Max(0.0f, recoverDelay_ - deltaTime);
		// Any consumption resets this delay, so recovery starts only after recoverDelayMax_
		// seconds without spending.
		if (0 < recoverDelay_) {
			return;
		}

		// フル状態.
		if (energyMax_ <= energy_) {
			if (state_ == State.Reload) {
				completeReload();
			}
			return;
		}

		// Refilling between shots uses the auto rate (recoverSec.y), while an overheat refill uses
		// the reload rate (recoverSec.x).
		float recoverSec = (state_ != State.Reload ?
			recoverSecAuto_ : recoverSec_);

		// エネルギー回復.
		energy_ += recoverSec * deltaTime;
		// Clamped to the maximum, and an overheat ends only once the gauge is full.
		if (energyMax_ <= energy_) {
			energy_ = energyMax_;
			if (state_ == State.Reload) {
				completeReload();
			}
		}
	}

	/// <summary>
	/// 毎フレーム更新処理 - マニュアルリロード.
	/// </summary>
	private void updateRecoverTypeManual(float deltaTime)
	{
		// フル状態.
		if (energyMax_ <= energy_) {
			// Full energy ends a wait or a reload even if reload was never called.
			if (state_ == State.WaitReload || state_ == State.Reload) {
				completeReload();
			}
			return;
		}

		// リロード待ちまたは待機状態.
		if (state_ != State.Reload) {
			// Manual energy refills only while reloading; Normal and WaitReload keep the current
			// value.
			return;
		}

		float recoverSec = recoverSec_;

		// エネルギー回復.
		energy_ += recoverSec * deltaTime;
		if (energyMax_ <= energy_) {
			energy_ = energyMax_;
			if (state_ == State.Reload) {
				completeReload();
			}
		}
	}

	/// <summary>
	/// エネルギー切れ.
	/// </summary>
	private void onEnergyEmpty()
	{
        if (ReloadType.None == reloadType_) {
            return;
        }

		// ショットリロード用のバリエーションに変更.
		int varId = shotCtrl_.getCommandVariation(ShotDefine.CommandCategory.Shot);
		// Skipped when the reload variation is already active, so prevVarId_ is never overwritten
		// with the reload id.
		if (varId != reloadVarId_) {
			prevVarId_ = varId;
			shotCtrl_.setCommandVariation(parentUnit_, ShotDefine.CommandCategory.Shot, reloadVarId_);
		}

		if (ReloadType.Manual == reloadType_) {
			// マニュアルリロード.
			state_ = State.WaitReload;
		}else if (ReloadType.Auto == reloadType_) {
			// 自動リロード.
			state_ = State.Reload;

			// オーバーヒートならリロード硬直を入れない...らんさけの仕様にあわせています.
			recoverDelay_ = 0.0f;
		}
	}

	/// <summary>
	/// リロード終了.
	/// </summary>
	private void completeReload()
	{
		state_ = State.Normal;

		// リロード用のショットバリエーションを、元のショットバリエーションに戻す.
		if (-1 != prevVarId_) {
			shotCtrl_.setCommandVariation(parentUnit_, ShotDefine.CommandCategory.Shot, prevVarId_);
		}
		// Cleared so a later swap records a fresh id.
		prevVarId_ = -1;
	}

	/// <summary>
	/// マニュアルリロード開始.
	/// </summary>
	public void reload()
	{
		// Repeated calls during a reload do nothing; a call from Normal also starts a reload and
		// switches the variation.
		if (state_ == State.Reload) {
			return;
		}
		state_ = State.Reload;

		// ショットリロード用のバリエーションに変更.
		int varId = shotCtrl_.getCommandVariation(ShotDefine.CommandCategory.Shot);
		if (reloadVarId_ != varId) {
			prevVarId_ = varId;
			shotCtrl_.setCommandVariation(parentUnit_, ShotDefine.CommandCategory.Shot, reloadVarId_);
		}
	}

	/// <summary>
	/// 冷却用消費エネルギー加算.
	/// </summary>
	/// <param name="value">消費エネルギー量.</param>
	public void expend(float value) {
		// Several shots in one frame add up here and are applied together on the next update.
		expendValue_ += value;
	}

	/// <summary>
	/// 消費エネルギーを更新.
	/// </summary>
	private void updateExpendEnergy() {
		// Consumption counts only in Normal; during WaitReload or Reload the buffer is dropped at
		// the end. Example: energy 10 with expends of 4 and 8 in one frame drops to 0 and triggers
		// onEnergyEmpty.
		if (state_ == State.Normal) {
			energy_ = Mathf.Max(0, energy_ - expendValue_);

			if (0.0f < expendValue_) {
				recoverDelay_ = recoverDelayMax_;
			}
			if (energy_ <= 0) {
				onEnergyEmpty();
			}
		}

		expendValue_ = 0.0f;
	}

	/// <summary>
	///強制的にエネルギーを回復させる.
	/// </summary>
	public void forceRecover() {
		if (reloadType_ == ReloadType.None) {
			return;
		}

		// Refills at once and clears the delay, then restores the variation and returns to Normal.
		energy_ = energyMax_;
		recoverDelay_ = 0.0f;

		// リロード用のショットバリエーションを、元のショットバリエーションに戻す.
		completeReload();
	}
}
}
