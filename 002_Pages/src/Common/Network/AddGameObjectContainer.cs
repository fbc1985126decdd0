/*
 * Queues object-add notices for sending and records the ones received. requestAddObject only
 * queues a packet and grows BufferSize by its header and body. emit then writes every queued
 * packet as its own record and empties the queue. deserialize stores each incoming packet in
 * Added.
 */
using System;
using System.Collections.Generic;
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// 自分が出したオブジェクトを知らせる. 受けた知らせは ID ごとに Added に残る (受け手のオブジェクトは別の経路で作られる).
	/// </summary>
	public class AddGameObjectContainer : ContainerBase
	{
		private readonly List<AddGameObjectPacket> sendList_ = new List<AddGameObjectPacket>();

		public AddGameObjectContainer(char code) : base(code)
		{
		}

		public Dictionary<string, AddGameObjectPacket> Added { get; } = new Dictionary<string, AddGameObjectPacket>();

		public override void clear()
		{
			sendList_.Clear();
			Added.Clear();
			BufferSize = 0;
		}

		public void requestAddObject(ObjId uid, string unitCode, Vector3 pos, Quaternion rot)
		{
			var packet = new AddGameObjectPacket(uid, unitCode, pos, rot);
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
			if (0 == command.size)
			{
				return true;
			}
			var packer = new Packer(command.message, command.startOffset);
			var packet = new AddGameObjectPacket();
			packet.unpack(ref packer);
			// A later notice with the same ID replaces the earlier one.
			Added[packet.uid.Id] = packet;
			return true;
		}
	}
}
