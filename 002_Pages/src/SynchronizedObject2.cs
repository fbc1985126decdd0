/*
 * Keeps one Unity object in step across the network through Synchronizer2, taking either the
 * sending (local) or the receiving (remote) role. setup records the role, id and unit code, and
 * can register with Synchronizer2, which supplies the id stored in uid; OnDestroy unregisters it.
 * While in battle or during the boss-warning demo, a local object fills a transform packet on each
 * send tick with its position, rotation and unit controller state, then passes the packet to
 * Synchronizer2. A remote object applies received transform, shot and bad-status packets to its
 * components. The request methods build shot and bad-status packets around uid.
 */
using UnityEngine;

public class SynchronizedObject2 : MonoBehaviour
{
    /// <summary>
    /// Id written into every outgoing packet; when setup registers, it is replaced by the value
    /// Synchronizer2 returns.
    /// </summary>
    public ObjId uid;

    /// <summary>
    /// False from Awake until setup finishes, so Update sends nothing before uid and IsLocal hold
    /// real values.
    /// </summary>
    private bool isSetup_;

    public bool IsLocal { get; set; }

    /// <summary>
    /// Derived purely from IsLocal; the private setter stores the inverse into IsLocal, so the two
    /// can never disagree.
    /// </summary>
    public bool IsRemote
    {
        get
        {
            return !this.IsLocal;
        }

        private set
        {
            this.IsLocal = !value;
        }
    }

    public string UnitCode { get; set; }

    private void Awake()
    {
        this.isSetup_ = false;
    }

    /// <summary>
    /// IsLocal, uid and UnitCode are assigned before registering because registerGameObject reads
    /// all three; with isRegister false the caller's objid is kept unchanged.
    /// </summary>
    public void setup(bool isLocal, ObjId objid, string unitCode, bool isRegister = true)
    {
        this.IsLocal = isLocal;
        this.uid = objid;
        this.UnitCode = unitCode;
        if (isRegister)
        {
            this.uid = this.registerGameObject();
        }

        this.isSetup_ = true;
    }

    private void OnDestroy()
    {
        // Passes uid and IsLocal as they stand at destruction, which after setup is the id
        // registration returned.
        this.unregisterGameObject();
    }

    private void Update()
    {
        if (!this.isSetup_)
        {
            return;
        }

        // Three gates in order: only the local copy sends, only in battle or the boss-warning
        // demo, and only on frames where AppTime reports IsSendTime.
        if (this.IsLocal)
        {
            if (Battle.Instance.IsinBattle || Battle.Instance.IsDemoBossWarning)
            {
                if (ServiceLocator<Common.AppTime>.Instance.IsSendTime)
                {
                    this.updateTransform();
                }
            }
        }
    }

    protected virtual ObjId registerGameObject()
    {
        Synchronizer2 instance = Synchronizer2.Instance;
        // The returned id may differ from the one passed in; the caller stores it. Local objects
        // are also announced with their unit code and starting local position and rotation.
        ObjId result = instance.registerGameObject(this.IsLocal, this.uid, base.gameObject);
        if (this.IsLocal)
        {
            instance.addGameObject(result, this.UnitCode, base.gameObject.transform.localPosition, base.gameObject.transform.localRotation);
        }

        return result;
    }

    protected virtual void unregisterGameObject()
    {
        Synchronizer2.Instance.unregisterGameObject(this.IsLocal, this.uid, 0);
    }

    protected virtual void updateTransform()
    {
        // [1] 自分なら送信データ更新
        if (!this.IsLocal)
        {
            return;
        }

        // The packet comes from Synchronizer2's allocator and is filled field by field; fields for
        // missing controllers keep whatever the allocator supplied.
        Common.Network.TransformGameObjectPacket transformGameObjectPacket = Synchronizer2.Instance.allocTransformGameObjectPacket();
        transformGameObjectPacket.uid = this.uid;
        transformGameObjectPacket.time = ServiceLocator<Common.AppTime>.Instance.PlayTime;
        transformGameObjectPacket.pos = base.gameObject.transform.localPosition;
        transformGameObjectPacket.rot = base.gameObject.transform.localRotation;

        // Without a UnitBase only uid, time, position and rotation are filled. Booleans are
        // encoded as byte 1 or 0 throughout.
        UnitBase unit = base.GetComponent<UnitBase>();
        if (null != unit)
        {
            transformGameObjectPacket.isAlive = (unit.isAlive ? (byte)1 : (byte)0);
            transformGameObjectPacket.hitPoint = unit.getHitPoint();

            UnitLockCtrl lockCtrl = unit.LockCtrl;
            if (null != lockCtrl)
            {
                transformGameObjectPacket.lockTargetId = lockCtrl.getLockTargetId();
            }

            UnitMoveCtrl moveCtrl = unit.MoveCtrl;
            if (null != moveCtrl)
            {
                transformGameObjectPacket.moveForce = moveCtrl.getRequestMoveForce();
                transformGameObjectPacket.moveDir = moveCtrl.getMoveDirection();
                transformGameObjectPacket.isDash = (moveCtrl.isDash ? (byte)1 : (byte)0);
                transformGameObjectPacket.isStep = (moveCtrl.isStep ? (byte)1 : (byte)0);
            }

            UnitChargeCtrl chargeCtrl = unit.ChargeCtrl;
            if (null != chargeCtrl)
            {
                // The enum is narrowed to a byte here and cast back to UnitChargeCtrl.ChargeState
                // in recvTransform.
                transformGameObjectPacket.chargeState = (byte)chargeCtrl.getChargeState();
            }
        }

        Synchronizer2.Instance.updateTransformGameObject(transformGameObjectPacket);
    }

    public virtual void recvTransform(Common.Network.TransformGameObjectPacket packet)
    {
        // Drops packets during demos other than the boss warning, the same window outside which
        // Update does not send.
        if (Battle.Instance.IsDemo && !Battle.Instance.IsDemoBossWarning)
        {
            return;
        }

        // [1] 自分なら受信しない
        if (this.IsLocal)
        {
            return;
        }

        UnitBase unit = base.GetComponent<UnitBase>();
        if (null != unit)
        {
            bool isAlive = (packet.isAlive == 1) ? true : false;
            UnitMainCtrl mainCtrl = unit.MainCtrl;
            // Triggers fire only when the alive state changes: isAlive 0 arriving for a living
            // unit sets OnDeadTrigger, 1 for a dead unit sets OnResurrectTrigger, and repeated
            // identical packets set neither.
            if (null != mainCtrl && unit.isAlive != isAlive)
            {
                // 死亡状態の切り替わり
                if (!isAlive)
                {
                    mainCtrl.OnDeadTrigger = true;
                }
                else
                {
                    mainCtrl.OnResurrectTrigger = true;
                }
            }

            // Assigned after the comparison above; writing it first would hide the transition from
            // the trigger check.
            unit.isAlive = isAlive;
            unit.setHitPoint(packet.hitPoint);

            UnitLockCtrl lockCtrl = unit.LockCtrl;
            if (null != lockCtrl)
            {
                lockCtrl.setReceiveTarget(packet.lockTargetId);
            }

            UnitMoveCtrl moveCtrl = unit.MoveCtrl;
            if (null != moveCtrl)
            {
                // A step starts only on its rising edge, when the packet says stepping and the
                // local unit is not yet stepping; every other case, including mid-step packets,
                // feeds position, direction, force and dash to requestMoveReceive.
                if ((0 != packet.isStep) && (false == moveCtrl.isStep))
                {
                    moveCtrl.requestStepMove(packet.moveDir);
                }
                else
                {
                    moveCtrl.requestMoveReceive(packet.pos, packet.moveDir, packet.moveForce, (0 != packet.isDash) ? true : false);
                }
            }

            UnitChargeCtrl chargeCtrl = unit.ChargeCtrl;
            if (null != chargeCtrl)
            {
                chargeCtrl.setChargeState((UnitChargeCtrl.ChargeState)packet.chargeState);
            }
        }
    }

    public virtual void requestActionCommand(int type, int command, Vector3 dir, uint seed = 0U, ushort flag = 0)
    {
        // Built on any copy; remote copies apply it through recvShotCommand, which ignores packets
        // on the local copy.
        Common.Network.ShotCommandPacket shotCommandPacket = new Common.Network.ShotCommandPacket(this.uid, type, command, dir, seed, flag);
        Synchronizer2.Instance.requestShotCommand(shotCommandPacket);
    }

    public virtual void recvShotCommand(Common.Network.ShotCommandPacket packet)
    {
        // [1] 自分なら受信しない
        if (this.IsLocal)
        {
            return;
        }

        // Without a PlayerActionCtrl the packet is silently dropped.
        PlayerActionCtrl actionCtrl = base.GetComponent<PlayerActionCtrl>();
        if (null != actionCtrl)
        {
            actionCtrl.receiveActionCommand(packet);
        }
    }

    public virtual void requestBadStatus(string statusId, float blowForce, float blowTime, Vector3 blowVector)
    {
        Common.Network.PlayerBadStatusPacket playerBadStatusPacket = new Common.Network.PlayerBadStatusPacket(this.uid, statusId, blowForce, blowTime, blowVector);
        Synchronizer2.Instance.requestBadStatus(playerBadStatusPacket);
    }

    public virtual void recvBadStatus(Common.Network.PlayerBadStatusPacket packet)
    {
        // [1] 自分なら受信しない
        if (this.IsLocal)
        {
            return;
        }

        // Without a UnitBadStatusCtrl the packet is silently dropped.
        UnitBadStatusCtrl badStatusCtrl = base.GetComponent<UnitBadStatusCtrl>();
        if (null != badStatusCtrl)
        {
            badStatusCtrl.receiveBadStatus(packet);
        }
    }
}
