/*
 * Sends skill packets and applies skills received from others to the local units they target.
 * requestSkillCommand queues a packet and grows BufferSize by its frame; emit writes one frame per
 * packet and empties the queue. On receipt during battle, receiveSkillTarget reads the target
 * flags and calls the self, supporter and enemy paths for each bit set, so several can run for one
 * packet. The self and supporter paths skip units of the sender's group and units not in the
 * packet's target id list, then pass the skill to the unit's SkillCtrl through receiveSyncSkill.
 */
namespace Common.Network {
  using System.Collections.Generic;
  using RTC.Protocol;
	using UnitCtrl.Skill;

  public class SkillCommandContainer : ContainerBase {
    private List<SkillCommandPacket> skillCommandList_ = new List<SkillCommandPacket>();
    
    public SkillCommandContainer(char code) : base(code)
    {

    }
    ~SkillCommandContainer(){
    }

    public override void clear() {
      skillCommandList_.Clear();
    }
    
    public virtual bool requestSkillCommand(SkillCommandPacket packet) {
      skillCommandList_.Add(packet);
      BufferSize += HEADER_SIZE + packet.Size;
      return true;
    }

    public override int emit(ref Packer packer) {
      int size = 0;
      for(int i = 0; i < skillCommandList_.Count; ++i) {
        SkillCommandPacket packet = skillCommandList_[i];
        int len = packet.Size + HEADER_SIZE;
        packer.write((short)len);
        packer.write(code_);
        packet.pack(ref packer);
        size += len;
      }
      skillCommandList_.Clear();
      BufferSize = 0;
      return size;
    }

    /// <summary>
    /// Returns the end offset, not the byte count: with startOffset 10 and a 24-byte frame written
    /// it returns 34.
    /// </summary>
    public override int emit(ref byte[] buffer, int startOffset) {
      Packer packer = new Packer(buffer, startOffset);
      int len = emit(ref packer);
      return startOffset + len;
    }

    public override bool deserialize(Synchronizer2 sync, NetCommand command) {
      if(0 == command.size) {
        return true;
      }

      if(false == IsInBattle) {
        return true;
      }
      
      Packer packer = new Packer(command.message, command.startOffset);
      SkillCommandPacket packet = new SkillCommandPacket();
      packet.unpack(ref packer);

      receiveSkillTarget(packet);
      
      return true;
    }

    protected void receiveSkillTarget(SkillCommandPacket packet) {
      SkillDetail.TargetFlags target = (SkillDetail.TargetFlags)packet.target;
      // スキルの対象IDリストを取得しておく
      List<ObjId> targetIdList = convTargetIdList(packet);

      if((0 != ((byte)SkillDetail.TargetFlags.Self & (byte)target))) {//自身
        receiveSkillSelf(packet, targetIdList);
      }
      if(0 != ((byte)SkillDetail.TargetFlags.Reserve & (byte)target)) {//予約
        // Reserve and Supporter share the supporter path and differ only in the flag passed on, so
        // a packet with both bits set applies the skill twice per matching player, once for each
        // flag.
        receiveSkillSupporter(packet, targetIdList, SkillDetail.TargetFlags.Reserve);
      }
      if(0 != ((byte)SkillDetail.TargetFlags.Supporter & (byte)target)) {//その他（サポーター）
        receiveSkillSupporter(packet, targetIdList, SkillDetail.TargetFlags.Supporter);
      }
      if(0 != ((byte)SkillDetail.TargetFlags.Enemy & (byte)target)) {//敵
        receiveSkillEnemy(packet, targetIdList);
      }
    }

    protected void receiveSkillSelf(SkillCommandPacket packet, List<ObjId> targetIdList) {
      UnitManager uMana = UnitManager.Instance;
      int uGrpId = packet.uid.GroupId;
      UnitBase testUnitBase = null;

      // スキルを使ったユニットを切り分ける
      if(packet.uid.ManageType == ObjId.ManagedType.Player) {//プレイヤーの場合
        testUnitBase = uMana.getPlayer(packet.uid);
      } else {//敵の場合
        testUnitBase = uMana.getEnemy(packet.uid);
      }

      if(testUnitBase.objId.GroupId == uGrpId) {
        // スキルの使い主が自分だった場合は受信処理は行わなくて良い
        return;
      }
      // 対象IDリストに含まれているかどうかを取得し、
      // 含まれていた場合に自身にスキルをかける
      if(checkInListObjId(testUnitBase.objId, targetIdList)) {
        receiveSyncSkill(testUnitBase, uMana.getPlayer(packet.uid), packet.param, packet.info, SkillDetail.TargetFlags.Self, packet.effTime, packet.personalNumber);
      }
    }


    protected void receiveSkillSupporter(SkillCommandPacket packet, List<ObjId> targetIdList, SkillDetail.TargetFlags targetFlags) {
      // Only player-sent skills reach other players this way; an enemy's uid returns here for both
      // Reserve and Supporter.
      if(packet.uid.ManageType != ObjId.ManagedType.Player) {//敵のスキルならサポーター系は無し
        return;
      }

      int uGrpId = packet.uid.GroupId;
      UnitManager uMana = UnitManager.Instance;
      List<UnitBase> lst = uMana.getPlayerList();
      // Every local player outside the sender's group and inside the target list receives the
      // skill; requestUnit is the sender's player looked up by packet.uid.
      for(int i = 0; i < lst.Count; i++) {
        if(lst[i].objId.GroupId == uGrpId) {
          // スキルの使い主については受信処理は行わなくて良い
          continue;
        }
        if(!checkInListObjId(lst[i].objId, targetIdList)) {
          continue;
        }
        receiveSyncSkill(lst[i], uMana.getPlayer(packet.uid), packet.param, packet.info, targetFlags, packet.effTime, packet.personalNumber);
      }
    }

    protected void receiveSkillEnemy(SkillCommandPacket packet, List<ObjId> targetIdList) {
    }

    protected void receiveSyncSkill(UnitBase unit, UnitBase requestUnit, string skillParam, byte processType, SkillDetail.TargetFlags effTarget, float effTime, byte personalNumber) {
      // A null or empty skill parameter means nothing to apply, so it is skipped before the unit
      // checks.
      if(string.IsNullOrEmpty(skillParam)) {
        return;
      }

      if(null == unit || null == unit.SkillCtrl) {
        return;
      }

      unit.SkillCtrl.receiveSyncSkill(skillParam, requestUnit, processType, effTarget, effTime, personalNumber);
    }

    protected List<ObjId> convTargetIdList(SkillCommandPacket packet) {
      // When the bit with value 8 in info is clear there is no id list, and the null return makes
      // checkInListObjId accept every unit.
      if(0 == (8 & packet.info)) {
        // 取得に失敗する場合はnullで返却
        return null;
      }
      List<ObjId> targetIdList = new List<ObjId>()
      {
        packet.targetId0,
        packet.targetId1,
        packet.targetId2,
        packet.targetId3
      };

      return targetIdList;
    } 

    /// <summary>
    /// ターゲットのIdが指定のスキルの攻撃対象IDリストに含まれているかどうかを取得する.
    /// </summary>
    /// <param name="checkObj">チェック対象のターゲット</param>
    /// <param name="lst">攻撃対象IDリスト</param>
    /// <returns>含まれていたらtrue</returns>
    protected bool checkInListObjId(ObjId checkObj, List<ObjId> lst) {
      if(null == lst || 0 == lst.Count) {
        // リストがないということはスキルの対象が自分になっている武器なはずなのでよしとする
        return true;
      }

      for(int i = 0; i < lst.Count; i++) {
        // Matching uses only Id, so an ObjId with the same Id counts whatever its GroupId or
        // ManageType.
        if(lst[i].Id != checkObj.Id) {
          continue;
        }

        return true;
      }


      return false;
    }
  }
}
