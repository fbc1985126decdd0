/*
 * Queues transform packets for the local units and writes each one as its own record: a 16-bit
 * size, the container's code character, then the packet body. Sent packets return to a pool that
 * allocPacket draws from, so a caller must not keep a packet past the next emit or clear. Incoming
 * records are unpacked and handed by id to the SynchronizedObject2 on the matching GameObject.
 */
using System;
using System.Collections.Generic;
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 自分のユニットの状態を送り, 受けた状態をその ID の SynchronizedObject2 に渡す. 送ったパケットは使い回す.
	/// </summary>
	public class TransformGameObjectContainer : ContainerBase
	{
		private readonly List<TransformGameObjectPacket> sendList_ = new List<TransformGameObjectPacket>();
		private readonly Stack<TransformGameObjectPacket> pool_ = new Stack<TransformGameObjectPacket>();

		public TransformGameObjectContainer(char code) : base(code)
		{
		}

		public override void clear()
		{
			// Every queued packet goes back to the pool, sent or not, before the list is emptied.
			sendList_.ForEach(pool_.Push);
			sendList_.Clear();
			BufferSize = 0;
		}

		public TransformGameObjectPacket allocPacket()
		{
			return 0 < pool_.Count ? pool_.Pop() : new TransformGameObjectPacket();
		}

		public void updateTransformObject(TransformGameObjectPacket packet)
		{
			sendList_.Add(packet);
			// Keeps BufferSize equal to the number of bytes emit will write for the queue.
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
			clear();
			return sizeTotal;
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command)
		{
			// Empty commands and anything that arrives outside battle are dropped, and true is
			// returned either way.
			if (0 == command.size || !IsInBattle)
			{
				return true;
			}
			var packer = new Packer(command.message, command.startOffset);
			var packet = new TransformGameObjectPacket();
			packet.unpack(ref packer);
			UnityEngine.GameObject go;
			// The null test also skips GameObjects that Unity has destroyed but that are still in
			// the lookup.
			if (sync.gameObjectLookup.TryGetValue(packet.uid.Id, out go) && null != go)
			{
				var syncObj = go.GetComponent<SynchronizedObject2>();
				if (null != syncObj)
				{
					syncObj.recvTransform(packet);
				}
			}
			return true;
		}
	}
}
