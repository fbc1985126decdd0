/*
 * Serializes the host's area state in a fixed layout: area number, enemy-group flags, clear flag,
 * game-over value, the two times, then the stage and area flag bytes from FlagCtrl. pack, unpack
 * and Size must list the same fields in the same order, so a change to one of them has to be made
 * to all three.
 */
using System;
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストが送るエリアの状態: エリア番号, 敵グループの状態, クリア, ゲームオーバー状態, スコア時間, 追加時間, ステージとエリアのフラグ.
	/// </summary>
	public class AreaStatusPacket
	{
		/// <summary>
		/// ステージとエリアのフラグ: ホストは送る前に push し, 受け手は受けた後に pop する. 自分の分と共通の分で一つを分け合う.
		/// </summary>
		public class FlagCtrl
		{
			public const int FlagCount = 4;
			private readonly byte[] stage_ = new byte[FlagCount];
			private readonly byte[] area_ = new byte[FlagCount];

			/// <summary>
			/// Copies exactly FlagCount bytes; Array.Copy throws if the source array is shorter.
			/// </summary>
			public void pushStageStatus(byte[] flags) { Array.Copy(flags, stage_, FlagCount); }
			public void pushAreaStatus(byte[] flags) { Array.Copy(flags, area_, FlagCount); }
			/// <summary>
			/// The caller's array must hold at least FlagCount bytes; it is filled in place.
			/// </summary>
			public void popStageStatus(ref byte[] flags) { Array.Copy(stage_, flags, FlagCount); }
			public void popAreaStatus(ref byte[] flags) { Array.Copy(area_, flags, FlagCount); }

			public void clear()
			{
				Array.Clear(stage_, 0, FlagCount);
				Array.Clear(area_, 0, FlagCount);
			}

			public void pack(ref Packer packer)
			{
				// Stage and area bytes are interleaved, one pair per index, and unpack reads them
				// back in the same pairing.
				for (int i = 0; i < FlagCount; i++)
				{
					packer.write(stage_[i]);
					packer.write(area_[i]);
				}
			}

			public void unpack(ref Packer packer)
			{
				for (int i = 0; i < FlagCount; i++)
				{
					packer.read(out stage_[i]);
					packer.read(out area_[i]);
				}
			}
		}

		public short area;
		public EnemyGroupFlagStatus flag = new EnemyGroupFlagStatus();
		public bool isGameClear;
		public int gameOverStatus;
		public float scoreTime;
		public float additionalTime;
		public FlagCtrl ctrl;

		public AreaStatusPacket(FlagCtrl ctrl)
		{
			this.ctrl = ctrl;
		}

		public int Size
		{
			// The 1 is the clear flag, and FlagCount * 2 is the eight flag bytes.
			get { return sizeof(short) + EnemyGroupFlagStatus.PackSize + 1 + sizeof(int) + sizeof(float) * 2 + FlagCtrl.FlagCount * 2; }
		}

		public void clear()
		{
			area = 0;
			flag = new EnemyGroupFlagStatus();
			isGameClear = false;
			gameOverStatus = 0;
			scoreTime = 0f;
			additionalTime = 0f;
			// Because ctrl can be shared, this also clears the flags of every packet that shares
			// it.
			ctrl.clear();
		}

		public void pack(ref Packer packer)
		{
			packer.write(area);
			flag.pack(ref packer);
			packer.write(isGameClear);
			packer.write(gameOverStatus);
			packer.write(scoreTime);
			packer.write(additionalTime);
			ctrl.pack(ref packer);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out area);
			flag.unpack(ref packer);
			packer.read(out isGameClear);
			packer.read(out gameOverStatus);
			packer.read(out scoreTime);
			packer.read(out additionalTime);
			ctrl.unpack(ref packer);
		}
	}
}
