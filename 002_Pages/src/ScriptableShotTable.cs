//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
using UnityEngine;

/// <summary>
/// A Unity-serialized table of rows: each row adds its own columns to the inherited id and edit
/// flag, and the base reaches the rows through datas.
/// </summary>
public class ScriptableShotTable : ScriptableObjectTableBase
{
	[System.Serializable]
	private class Data : DataBase
	{
		/// <summary>
		/// A flag separate from the inherited editSelect; the base editSelect method sets that one
		/// and never touches this field.
		/// </summary>
		public bool select;
	public uint hash;
	public sbyte commandType;
	public float eventTiming;
	public sbyte eventType;
	public string effectId;
	public uint[] seIds;
	public string[] motionIds;
	public float[] motionSpeeds;
	public float stamina;
	public float attach;
	public string[] nodes;
	public float freeze;
	public bool forceFreeze;
	public float actionFreeze;
	public sbyte shotType;
	public sbyte fixForward;
	public float interval;
	public float count;
	public sbyte axisType;
	public float angle;
	public float angleEnd;
	public float[] bulletOffset;
	public float[] nodeOffset;
	public sbyte attachLookTarget;
	public float skillPointRatio;
	public float chargeTime;
	public bool moveEnd;
	public float justRange;
	public float recoilType;
	public float recoilForce;
	public float cancelTime;
	public float poolSize;
	public float[] extra;
	}

	/// <summary>
	/// The row storage that Unity serializes; its order sets the indexes used by the base methods.
	/// </summary>
	[SerializeField] private Data[] datas_;

	/// <summary>
	/// Passes the rows to the base as DataBase[] through array covariance, so only Data objects can
	/// be stored into the returned array.
	/// </summary>
	protected override DataBase[] datas{ get { return datas_; } }
}
