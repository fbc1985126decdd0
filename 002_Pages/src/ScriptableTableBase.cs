using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable.Internal;

/// <summary>
/// Base of the tables baked into ScriptableObject assets: every string of the table lives in
/// strBuffer_ and a row refers to it by offset and length; keySlot_ maps the CRC32 of a row id to
/// its slot and is built by the subclass in OnEnable.
/// </summary>
public abstract class ScriptableTableBase : ScriptableObject
{
	[Serializable]
	public struct StringType
	{
		public int offset;
		public int len;
	}

	[Serializable] public class StringArray : SerializedArray<StringType> { }
	[Serializable] public class FloatArray : SerializedArray<float> { }
	[Serializable] public class IntArray : SerializedArray<int> { }
	[Serializable] public class UIntArray : SerializedArray<uint> { }
	[Serializable] public class ByteArray : SerializedArray<byte> { }
	[Serializable] public class SbyteArray : SerializedArray<sbyte> { }
	[Serializable] public class ShortArray : SerializedArray<short> { }
	[Serializable] public class UShortArray : SerializedArray<ushort> { }
	[Serializable] public class LongArray : SerializedArray<long> { }
	[Serializable] public class BoolArray : SerializedArray<bool> { }

	[SerializeField]
	protected string strBuffer_;

	protected Dictionary<uint, int> keySlot_;

	public abstract string[] Keys { get; }

	public abstract int Count { get; }
}
