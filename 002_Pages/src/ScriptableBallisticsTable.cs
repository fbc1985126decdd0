//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
using UnityEngine;

/// <summary>
/// A Unity-serialized table of rows: the row type adds its own columns to the inherited id and edit
/// flag. Exposing the row array through datas lets the base count, read ids and set selection by
/// index.
/// </summary>
public class ScriptableBallisticsTable : ScriptableObjectTableBase
{
	[System.Serializable]
	private class Data : DataBase
	{
	public uint hash;
	public int typeId;
	public float speed;
	public float accel;
	public float accelStart;
	public float speedMax;
	public float lifeTime;
	public float rangeMax;
	public float rangeMin;
	public float correctRatio;
	public float correctAdd;
	public float correctMax;
	public float correctStart;
	public float correctTime;
	public float correctEndRange;
	public float correctAngleMax;
	public float decayStartRatio;
	public float decayMaxRatio;
	public bool satelliteAttach;
	public string satelliteNode;
	public Vector3 satelliteOffset;
	public Vector3 satelliteAxis;
	public float satelliteRadius;
	public float satelliteAngleStart;
	}

	[SerializeField] private Data[] datas_;

	/// <summary>
	/// The Data[] is returned as a DataBase[] through array covariance; storing a plain DataBase
	/// into it would throw ArrayTypeMismatchException.
	/// </summary>
	protected override DataBase[] datas{ get { return datas_; } }
}
