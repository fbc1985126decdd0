/*
 * Sends one enemy's network state on each send tick while in battle or demo, split by role. The
 * host sends a status packet with hit points, plus position and logic action data when the action
 * changed, and the lock target when it differs from the last one sent. A non-host sends only
 * accumulated damage, and only when it is positive. setup must run first; it stores the id and
 * unit and creates the two packet objects that every later send overwrites.
 */
using System.Collections.Generic;
using UnityEngine;

public class SynchronizedZako : MonoBehaviour
{
    // 同期用のユニークID
    public ObjId uid;

    // 初期化済みフラグ
    private bool isSetup_;
    /// <summary>
    /// If setup received null, updateStatus fills this from GetComponent and caches it.
    /// </summary>
    private UnitBase unitBase_;

    // ターゲットの codename
    private string targetId_;

    // 体力、ターゲットは変更があったときだけ送信
    private Common.Network.EnemyStatusPacket enemyStatus_;

    // ダメージは変更があったときだけ送信する
    private Common.Network.EnemyDamagePacket enemyDamage_;

    /// <summary>
    /// Both packet instances are created once here and then reused, so each send rewrites the same
    /// objects.
    /// </summary>
    public void setup(ObjId objid, UnitBase unitBase)
    {
        this.uid = objid;
        this.isSetup_ = true;
        this.unitBase_ = unitBase;
        this.enemyStatus_ = new Common.Network.EnemyStatusPacket();
        this.enemyDamage_ = new Common.Network.EnemyDamagePacket();
    }

    private void Update()
    {
        // [1] 初期化状態確認
        if (!this.isSetup_)
        {
            return;
        }

        // バトル中以外は通信しない
        if (!Battle.Instance.IsinBattle && !Battle.Instance.IsDemo)
        {
            return;
        }

        // [2] 送信
        if (ServiceLocator<Common.AppTime>.Instance.IsSendTime)
        {
            this.updateStatus();
        }
    }

    protected virtual void updateStatus()
    {
        // ステータスを送る
        UnitBase unit = this.unitBase_ ?? (this.unitBase_ = base.GetComponent<UnitBase>());
        if (unit == null)
        {
            return;
        }

        EnemyBase enemyBase = unit.EnemyBase;

        if (Battle.Instance.IsHost)
        {
            // ホストである場合、アクション状態を送信する
            int actionIndex = enemyBase.playLogicActionIndex;
            int actionIncrement = enemyBase.playLogicIncrement;
            Common.Network.EnemyStatusPacket packet = this.enemyStatus_;
            // When Synchronizer2 refuses the packet, nothing is sent and targetId_ stays
            // unchanged, so a target change is still picked up on a later tick.
            if (!Synchronizer2.Instance.isSendEnemyStatus(packet))
            {
                return;
            }

            packet.uid = this.uid;
            packet.hp = unit.getHitPoint();
            // The flags are reset each send because the packet object is reused; otherwise the
            // previous tick's position, action data or target would be marked valid again.
            packet.isImportant = false;
            packet.isEnablePos = false;
            packet.isEnableTarget = false;

            if (enemyBase.isChangeLogicAction)
            {
                packet.isEnablePos = true;
                packet.pos = unit.transform.position;
                // data1 carries [action index, increment], and the packet is marked important only
                // on these ticks.
                packet.data1 = new[] { enemyBase.playLogicActionIndex, enemyBase.playLogicIncrement };
                packet.isImportant = true;
            }

            string lockTarget = unit.LockCtrl.getLockTargetId();
            // targetId_ starts null, so the first non-null target is sent; for example, a lock
            // moving from A to B sends B once, and later ticks still on B leave isEnableTarget
            // false.
            if (lockTarget != this.targetId_)
            {
                this.targetId_ = lockTarget;
                packet.targetUid = new ObjId(this.targetId_);
                packet.isEnableTarget = true;
            }

            // パケット送信要求
            Synchronizer2.Instance.requestAddEnemyStatus(packet);
        }
        else
        {
            // ホストではない場合、ダメージを送信する
            using (Container.TemporaryListPool<float>.Container container = Container.TemporaryListPool.alloc<float>())
            {
                List<float> damages = container.List;
                enemyBase.GetAccumulatedDamages(damages);

                // 変更がある場合だけ送信
                float totalDamage = damages[0];
                if (totalDamage > 0.0f)
                {
                    Common.Network.EnemyDamagePacket packet = this.enemyDamage_;
                    packet.uid = this.uid;
                    packet.damage = totalDamage;
                    Synchronizer2.Instance.addEnemyDamage(packet);
                }
            }
        }
    }
}
