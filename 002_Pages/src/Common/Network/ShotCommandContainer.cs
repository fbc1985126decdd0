/*
 * Queues shot packets to send and, on receipt, hands each one to a handler chosen by the managed
 * type in its uid. requestShotCommand adds a packet and grows BufferSize by its frame; emit writes
 * one frame per queued packet, then empties the queue and resets BufferSize. deserialize runs only
 * in battle, looks up the target GameObject by id and calls the matching handler. Only Player has
 * a handler, so shots for other types are dropped.
 */
namespace Common.Network {
  using System.Collections.Generic;
  using RTC.Protocol;

  public class ShotCommandContainer : ContainerBase {
    public const int SHOTMAX = 5;
    private List<ShotCommandPacket> sendShotCommandList_ = new List<ShotCommandPacket>();
    private delegate void shotCommandFunc(ShotCommandPacket comm, UnityEngine.GameObject go);
    private static Dictionary<ObjId.ManagedType, shotCommandFunc> shotCommandFunctionList_g = new Dictionary<ObjId.ManagedType, shotCommandFunc>()
    {
      { ObjId.ManagedType.Player, recvPlayerShotCommand },
    };

    public ShotCommandContainer(char code) : base(code)
    {

    }
    ~ShotCommandContainer()
    {
    }

    public override void clear() {
      sendShotCommandList_.Clear();
    }
    
    public bool IsUpdate {
      get { return 0 < sendShotCommandList_.Count; }
    }

    public bool requestShotCommand(ShotCommandPacket packet) {
      // The count is checked before the add, so with SHOTMAX at 5 a sixth packet is still queued
      // (5 is not greater than 5) and a seventh is refused.
      if(sendShotCommandList_.Count > SHOTMAX) {
        return false;
      }
      sendShotCommandList_.Add(packet);
      BufferSize += HEADER_SIZE + packet.Size;
      return true;
    }

    public override int emit(ref Packer packer) {
      int size = 0;
      for(int i = 0; i < sendShotCommandList_.Count; ++i) {
        ShotCommandPacket packet = sendShotCommandList_[i];
        int len = HEADER_SIZE + packet.Size;
        packer.write((short)len);
        packer.write(code_);
        packet.pack(ref packer);
        size += len;
      }
      sendShotCommandList_.Clear();
      BufferSize = 0;
      return size;
    }

    public override bool deserialize(Synchronizer2 sync, NetCommand command) {
      if(0 == command.size) {
        return true;
      }

      if(false == IsInBattle) {
        return true;
      }
      
      Packer packer = new Packer(command.message, command.startOffset);
      ShotCommandPacket packet = new ShotCommandPacket();
      packet.unpack(ref packer);
      
      ObjId.ManagedType type = packet.uid.ManageType;
      UnityEngine.GameObject go = null;
      // An id missing from gameObjectLookup leaves go null, which recvPlayerShotCommand treats as
      // nothing to do.
      if(sync.gameObjectLookup.ContainsKey(packet.uid.Id)) {
        go = sync.gameObjectLookup[packet.uid.Id];
      }
      if(shotCommandFunctionList_g.ContainsKey(type)) {//ショットコマンド登録されてるなら呼ぶ
        shotCommandFunctionList_g[type](packet, go);
      }
      
      return true;
    }

    static private void recvPlayerShotCommand(ShotCommandPacket comm, UnityEngine.GameObject go) {
      if(null == go) {
        return;
      }
      
      SynchronizedObject2 syncObj = go.GetComponent<SynchronizedObject2>();
      if(null == syncObj) {
        return;
      }
      
      syncObj.recvShotCommand(comm);
    }

  }
}
