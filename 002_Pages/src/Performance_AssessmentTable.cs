/*
 * Serves per-GPU graphics settings, keyed not by an id column but by the CRC32 hash of the gpu
 * string. Each row holds a score and three parallel groups of settings prefixed online_, in_ and
 * out_ (width_ratio, width, postFill, fps, tex_res, 16bitFBO, quality), plus isAutoScaleDown and
 * effect_quality. OnEnable hashes every gpu string into keySlot_ with its row index, and each
 * getter reads its field from the row found there. Only gpu is text. Every other getter returns
 * the stored number or flag, or zero or false when the key is absent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Performance_AssessmentTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// This is the key column. Callers must pass CRC32.compute of this text with
		/// UInt32.MaxValue, and Keys lists these strings rather than any id.
		/// </summary>
		public ScriptableTableBase.StringType gpu;
		public System.Single score;
		public System.Single online_width_ratio;
		public System.UInt16 online_width;
		public System.Single online_postFill;
		public System.Byte online_fps;
		public System.Byte online_tex_res;
		public System.Byte online_16bitFBO;
		public System.Byte online_quality;
		public System.Single in_width_ratio;
		public System.UInt16 in_width;
		public System.Single in_postFill;
		public System.Byte in_fps;
		public System.Byte in_tex_res;
		public System.Byte in_16bitFBO;
		public System.Byte in_quality;
		public System.Single out_width_ratio;
		public System.Boolean isAutoScaleDown;
		public System.UInt16 out_width;
		public System.Single out_postFill;
		public System.Byte out_fps;
		public System.Byte out_tex_res;
		public System.Byte out_quality;
		public System.Byte out_16bitFBO;
		public System.Byte effect_quality;
		
	}
	
	[UnityEngine.SerializeField]
	private Data[] data_;
	
	public override string[] Keys
	{
		get
		{
			var keys = new string[Count];
			for (var i = 0; i < data_.Length; ++i)
			{
				// Builds a fresh string per row from the gpu column on each read.
				keys[i] = strBuffer_.Substring(data_[i].gpu.offset, data_[i].gpu.len);
			}
			return keys;
		}
	}
	
	/// <summary>
	/// Counts every row in data_, including any whose gpu hash was never indexed because Add threw.
	/// </summary>
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}
	
	private void OnEnable()
	{
		// An empty or missing array returns early, leaving keySlot_ and hideFlags as they were.
		if (data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			// Two rows with the same gpu text, or gpu strings whose hashes collide, make Add throw
			// and end indexing there.
			var key = CRC32.compute(strBuffer_.Substring(data_[i].gpu.offset, data_[i].gpu.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		// Marks the asset read-only in the Unity Inspector.
		hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// Returns null on a miss, which makes it the one getter here that can tell an absent row from
	/// a row of zeros.
	/// </summary>
	public System.String getGpu(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].gpu;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	/// <summary>
	/// The float getters (score and every width_ratio and postFill) return 0f on a miss.
	/// </summary>
	public System.Single getScore(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].score;
		}
		return default(System.Single);
	}
	public System.Single getOnline_width_ratio(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_width_ratio;
		}
		return default(System.Single);
	}
	public System.UInt16 getOnline_width(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_width;
		}
		// UInt16 widths come back as 0 when the key is absent, which cannot be told apart from a
		// stored width of 0.
		return default(System.UInt16);
	}
	public System.Single getOnline_postFill(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_postFill;
		}
		return default(System.Single);
	}
	public System.Byte getOnline_fps(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_fps;
		}
		// Byte settings read 0 on a miss, the same as a stored 0. Check getGpu first when the
		// difference matters.
		return default(System.Byte);
	}
	public System.Byte getOnline_tex_res(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_tex_res;
		}
		return default(System.Byte);
	}
	public System.Byte getOnline_16bitFBO(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_16bitFBO;
		}
		return default(System.Byte);
	}
	public System.Byte getOnline_quality(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].online_quality;
		}
		return default(System.Byte);
	}
	public System.Single getIn_width_ratio(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_width_ratio;
		}
		return default(System.Single);
	}
	public System.UInt16 getIn_width(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_width;
		}
		return default(System.UInt16);
	}
	public System.Single getIn_postFill(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_postFill;
		}
		return default(System.Single);
	}
	public System.Byte getIn_fps(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_fps;
		}
		return default(System.Byte);
	}
	public System.Byte getIn_tex_res(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_tex_res;
		}
		return default(System.Byte);
	}
	public System.Byte getIn_16bitFBO(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_16bitFBO;
		}
		return default(System.Byte);
	}
	public System.Byte getIn_quality(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].in_quality;
		}
		return default(System.Byte);
	}
	public System.Single getOut_width_ratio(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_width_ratio;
		}
		return default(System.Single);
	}
	public System.Boolean getIsAutoScaleDown(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].isAutoScaleDown;
		}
		// Returns false both on a miss and for rows that store false.
		return false;
	}
	public System.UInt16 getOut_width(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_width;
		}
		return default(System.UInt16);
	}
	public System.Single getOut_postFill(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_postFill;
		}
		return default(System.Single);
	}
	public System.Byte getOut_fps(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_fps;
		}
		return default(System.Byte);
	}
	public System.Byte getOut_tex_res(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_tex_res;
		}
		return default(System.Byte);
	}
	public System.Byte getOut_quality(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_quality;
		}
		return default(System.Byte);
	}
	public System.Byte getOut_16bitFBO(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].out_16bitFBO;
		}
		return default(System.Byte);
	}
	/// <summary>
	/// effect_quality has no online_, in_ or out_ counterpart. Like the others, it returns 0 on a
	/// miss.
	/// </summary>
	public System.Byte getEffect_quality(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].effect_quality;
		}
		return default(System.Byte);
	}
	
}
