//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
using UnityEngine;

/// <summary>
/// A Unity-serialized table of rows: each row adds its own columns to the inherited id and edit
/// flag, and the base works on the rows through datas.
/// </summary>
public class ScriptableBulletTable : ScriptableObjectTableBase
{
	[System.Serializable]
	private class Data : DataBase
	{
	public uint hash;
	public sbyte usage;
	public sbyte groupId;
	public sbyte contactAttack;
	public string overrideEffectSet;
	public string effectId;
	public string muzzleEffectId;
	public string endLifeTimeEffectId;
	/// <summary>
	/// The scale and value columns are arrays whose lengths are not fixed or checked by this class.
	/// </summary>
	public float[] effectScale;
	public float[] muzzleEffectScale;
	public float[] endLifeTimeEffectScale;
	public float collisionRadius;
	public float angle;
	public float damageRatio;
	public byte knockBackType;
	public float knockBackForce;
	public float blowOutTime;
	public float blowOutForce;
	public sbyte hitDelete;
	public float hitDelay;
	public float hitCountMax;
	public string hitEffectId;
	public float[] hitEffectScale;
	public uint[] hitSeIds;
	public float[] hitStop;
	public float spDampRatio;
	public float spDampResetTime;
	public int eventType;
	public string eventBulletId;
	public uint eventBulletSeId;
	public float scaleEaseTime;
	public byte scaleEaseType;
	public float[] scaleEaseValue;
	public float[] shakeParams;
	public byte attribute1st;
	public byte attribute2nd;
	public string badStatusWreak;
	public sbyte setoffType;
	public float[] setoffValues;
	public sbyte setoffDeleteType;
	public uint ballisticsId;
	}

	/// <summary>
	/// The only storage for the rows; Unity serializes it because of SerializeField, though it is
	/// private.
	/// </summary>
	[SerializeField] private Data[] datas_;

	/// <summary>
	/// Handing the row array to the base is what makes dataCount, getId and editSelect work on this
	/// table; a null array makes them throw.
	/// </summary>
	protected override DataBase[] datas{ get { return datas_; } }
}
