/*
 * Holds two area-status packets that share one FlagCtrl, so unpacking the host's flags into
 * CommonStatus also changes the flags MyStatus sends next. emit always writes MyStatus, and
 * BufferSize is fixed by its Size rather than by whether anything changed.
 */
using System;
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストが送るエリアの状態 (MyStatus) と, クライアントが受けたホストの状態 (CommonStatus). 受けると IsRecv が立つ.
	/// </summary>
	public class AreaStatusContainer : ContainerBase
	{
		public AreaStatusContainer(char code) : base(code)
		{
			var ctrl = new AreaStatusPacket.FlagCtrl();
			MyStatus = new AreaStatusPacket(ctrl);
			CommonStatus = new AreaStatusPacket(ctrl);
		}

		public AreaStatusPacket MyStatus { get; private set; }
		public AreaStatusPacket CommonStatus { get; private set; }
		public bool IsUpdate { get; set; }
		public bool IsRecv { get; set; }

		public override int BufferSize { get { return HEADER_SIZE + MyStatus.Size; } }

		public override void clear()
		{
			MyStatus.clear();
			CommonStatus.clear();
			IsUpdate = false;
			IsRecv = false;
		}

		public override int emit(ref Packer packer)
		{
			packer.write((Int16)BufferSize);
			packer.write(code_);
			MyStatus.pack(ref packer);
			// Returns the same length that was written at the start of the record.
			return BufferSize;
		}

		public override bool deserialize(Synchronizer2 sync, NetCommand command)
		{
			// Only the host's state is shared.
			if (0 == command.size || !sync.isGameHost(command.sender))
			{
				// Empty commands and commands from non-hosts are still reported as handled, but
				// nothing is read from them.
				return true;
			}
			var packer = new Packer(command.message, command.startOffset);
			CommonStatus.unpack(ref packer);
			IsRecv = true;
			return true;
		}
	}
}
