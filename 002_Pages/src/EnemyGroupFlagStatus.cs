/*
 * Stores a 2-bit status (0 to 3) for each of 256 groups, packed 16 to an int in 16 ints. getStatus
 * and setStatus find the int and the bit offset from the index. pack and unpack write and read the
 * ints in order. sortByKey is a separate helper that returns dictionary entries ordered by key.
 */
using System.Collections.Generic;
using RTC.Protocol;
using System;

public sealed class EnemyGroupFlagStatus
{
	public const int GroupMax = 256;            // グループ最大数
	public const int WorkCount = GroupMax / 16; // ワーク用のint型の数（32bit:16,64bit:8）
	public const int flagCount = 16; // 1ワークあたりのステータス数

	// ステータス分布
	private int[] flag_ = new int[WorkCount];

	public static List<KeyValuePair<TKey, TValue>>
	sortByKey<TKey, TValue>(IDictionary<TKey, TValue> dict)
		where TKey : IComparable<TKey>
	{
		var temp = new List<KeyValuePair<TKey, TValue>>(dict);
		temp.Sort((kvp1, kvp2) => (kvp1.Key.CompareTo(kvp2.Key)));

		return temp;
	}

	// 指定インデックスにセットされているステータスを取得
	public int getStatus(int index)
	{
		int fi = index / flagCount;
		// Example: index 37 gives fi 2 and bi (37 % 16) << 1 = 10, that is bits 10 and 11 of
		// flag_[2]; an index outside 0 to 255 is out of range.
		int bi = (index % flagCount) << 1;
		return (flag_[fi] >> bi) & 3; // 0b0011
	}

	// 指定インデックスのステータスを指定したステータスに変更
	public void setStatus(int index, int status)
	{
		int fi = index / flagCount;
		int bi = (index % flagCount) << 1;
		// Only the low two bits of status are kept.
		int fv = (status & 3) << bi;
		int mk = ~(3 << bi);
		flag_[fi] &= mk; // マスクして既存のをクリア
		flag_[fi] |= fv; // 書き込み
	}


	//パック容量
	public static int PackSize
	{
		// 4 bytes per int, so 64 bytes.
		get { return 4 * WorkCount; }
	}
	public void pack(ref Packer packer)
	{
		for (int i = 0; i < WorkCount; ++i)
		{
			packer.write(flag_[i]);
		}
	}

	public void unpack(ref Packer packer)
	{
		for (int i = 0; i < WorkCount; ++i)
		{
			packer.read(out flag_[i]);
		}
	}

	/// <summary>
	/// Returns the live array, not a copy.
	/// </summary>
	public int[] Flags
	{
		get { return flag_; }
	}

	// フラグクリア
	public void clear()
	{
		for (int i = 0; i < WorkCount; ++i)
		{
			flag_[i] = 0;
		}
	}
}
