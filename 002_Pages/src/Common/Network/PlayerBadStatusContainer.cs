/*
 * Queues outgoing bad-status packets and dispatches incoming ones to the synchronized object they
 * name. requestBadStatus appends a packet and grows BufferSize. emit writes each queued packet
 * with its own size and code header, then empties the queue and zeroes BufferSize. deserialize
 * decodes one packet per command, looks up the target GameObject by the id in the packet's uid,
 * and calls the handler registered for the uid's managed type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using RTC.Protocol;
using UnityEngine;
using static ObjId;

using Buf = RTC.Protocol.Buffer;
using Hashtable = System.Collections.Hashtable;

namespace Common.Network
{
	/// <summary>
	/// 状態異常の送受信用コンテナ
	/// </summary>
	public class PlayerBadStatusContainer : ContainerBase
	{
        public const int BADSTATUSMAX = 5;

        /// <summary>
        /// Maps the managed type carried in a packet's uid to its receive handler; packets whose
        /// type has no entry are decoded by deserialize and then dropped.
        /// </summary>
        private static Dictionary<ManagedType, badStatusFunc> badStatusFunctionList_g = new Dictionary<ManagedType, badStatusFunc>(){
            { ManagedType.DefendCenter, recvPlayerBadStatus },
        };

        private List<PlayerBadStatusPacket> badStatusList_ = new List<PlayerBadStatusPacket>();

        public PlayerBadStatusContainer(char code) : base(code)
		{
            code_ = code;
		}
		~PlayerBadStatusContainer()
		{
        }

        public override void clear()
        {
            badStatusList_.Clear();
        }

        public bool IsUpdate { get { return (0 >= badStatusList_.Count) ? false : true; } }

        /// <summary>
        /// 送信リクエスト。送信リストに追加します。
        /// </summary>
        public bool requestBadStatus(PlayerBadStatusPacket packet)
        {
            // Once the queue already holds more than BADSTATUSMAX packets, the request is refused
            // and BufferSize is left unchanged.
            if (badStatusList_.Count > BADSTATUSMAX) {
                return false;
            }
            badStatusList_.Add(packet);
            // Keeps BufferSize equal to the bytes emit will write, one HEADER_SIZE per packet plus
            // its payload; two 10-byte packets, for example, add 2 * (HEADER_SIZE + 10).
            BufferSize += HEADER_SIZE + packet.Size;
            return true;
        }

        /// <summary>
        /// 送信リクエストリストをパケットに変換して送信ストリームに送り出す
        /// </summary>
        public override int emit(ref Packer packer)
        {
            int sendSize = 0;
            for (int i=0; i< badStatusList_.Count; i++)
            {
                PlayerBadStatusPacket p = badStatusList_[i];
                int size = HEADER_SIZE+ p.Size;
                // サイズ情報
                packer.write((Int16)size);
                // データ種別
                packer.write(code_);
                // 送信データ
                p.pack(ref packer);
                sendSize += size;
            }
            // Clearing here means each queued packet is written once; a packet requested after
            // this call goes out on the next emit.
            badStatusList_.Clear();
            BufferSize = 0;
            return sendSize;
        }


        /// <summary>
        /// 受信バイト配列をデシリアライズしてそれぞれの処理に当てはめる
        /// </summary>
        public override bool deserialize( Synchronizer2 sync, NetCommand command )
        {
			// Empty commands, and commands received outside battle, are accepted (true) without
			// being decoded.
			if ( 0 == command.size )
			{
	            return true;
			}
			if (!IsInBattle)
			{
				return true;
			}

            // ハッシュテーブルにデシリアライス
            Packer unpacker = new Packer(command.message, command.startOffset);
            PlayerBadStatusPacket cmd = new PlayerBadStatusPacket();
            cmd.unpack(ref unpacker);
            // UID でコンポーネントを判定する
			ManagedType badStatusComponent = cmd.uid.ManageType;

            //// このコマンドを受け取る対象のゲームオブジェクトを検索する
            UnityEngine.GameObject syncBadStatusObject = null;
            // When no GameObject is registered for the id, the handler still runs with null, and
            // recvPlayerBadStatus then returns without acting.
            if ( sync.gameObjectLookup.ContainsKey( cmd.uid.Id ) )
            {
                syncBadStatusObject = sync.gameObjectLookup[cmd.uid.Id];
            }
            //  状態異常データ受信関数を呼出す
            if ( badStatusFunctionList_g.ContainsKey( badStatusComponent ) )
            {
                badStatusFunctionList_g[badStatusComponent](cmd, syncBadStatusObject);
            }
            return true;
        }

        /// <summary>
        /// 状態異常データ受信本体
        /// </summary>
        private static void recvPlayerBadStatus(PlayerBadStatusPacket comm, GameObject go)
        {
            // A missing object and an object without SynchronizedObject2 are both ignored without
            // any error.
            if (null == go)
            {
                return;
            }
            SynchronizedObject2 so = go.GetComponent<SynchronizedObject2>();
            if (null == so)
            {
                return;
            }
            so.recvBadStatus(comm);
        }

        /// <summary>
        /// 状態異常データ受信用関数用のデリゲート宣言
        /// </summary>
        delegate void badStatusFunc(PlayerBadStatusPacket comm, GameObject go);

    }
}
