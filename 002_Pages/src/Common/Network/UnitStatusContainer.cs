/*
 * Queues generic unit-status packets for sending and writes each one as a record: a 16-bit size,
 * the code character, then the body. Received maps each uid.Id to the last packet that arrived for
 * it, so a later packet replaces an earlier one. emit leaves Received untouched; only clear
 * empties it.
 */
using System;
using System.Collections.Generic;
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 自分のユニットの汎用状態を送る. 受けた状態は ID ごとに最新のものが Received に残る.
	/// </summary>
	public class UnitStatusContainer : ContainerBase
	{
		private readonly List<UnitStatusPacket> sendList_ = new List<UnitStatusPacket>();

		public UnitStatusContainer(char code) : base(code)
		{
		}

		public Dictionary<string, UnitStatusPacket> Received { get; } = new Dictionary<string, UnitStatusPacket>();

		public override void clear()
		{
			sendList_.Clear();
			Received.Clear();
			BufferSize = 0;
		}

		/// <summary>
		/// Each request builds a new packet; nothing here is pooled.
		/// </summary>
		public void requestUpdateUnitStatus(ObjId uid, float timer, int arg0, int arg1, int arg2, int arg3)
		{
			var packet = new UnitStatusPacket(uid, timer, arg0, arg1, arg2, arg3);
			sendList_.Add(packet);
			BufferSize += HEADER_SIZE + packet.Size;
		}

		public override int emit(ref Packer packer)
		{
			int sizeTotal = 0;
			foreach (var packet in sendList_)
			{
				int size = HEADER_SIZE + packet.Size;
				packer.write((Int16)size);
				packer.write(code_);
				packet.pack(ref packer);
				sizeTotal += size;
			}
			sendList_.Clear();
			BufferSize = 0;
			return sizeTotal;
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command)
		{
			// Unlike the transform container, status is stored even outside battle.
			if (0 == command.size)
			{
				return true;
			}
			var packer = new Packer(command.message, command.startOffset);
			var packet = new UnitStatusPacket();
			packet.unpack(ref packer);
			Received[packet.uid.Id] = packet;
			return true;
		}
	}
}
