//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
using UnityEngine;

/// <summary>
/// A Unity-serialized table of rows: each row adds its own columns to the inherited id and edit
/// flag, and the base reaches the rows through datas for counting, id lookup and selection.
/// </summary>
public class ScriptableEnemyTable : ScriptableObjectTableBase
{
	[System.Serializable]
	private class Data : DataBase
	{
	/// <summary>
	/// A separate text field from the inherited id; getId in the base reads only the id.
	/// </summary>
	public string nameInEditor;
	public uint hash;
	public string baseId;
	public string model;
	public string icon;
	public string udIcon;
	public string name;
	public string desc;
	public string limitAttackName;
	public uint category;
	public uint type;
	public byte involveAttribute;
	public float mass;
	public int smashScore;
	public float scoreTime;
	public float hp;
	public float risingHp;
	public float chargeHp;
	public float risingChargeHp;
	public float skillPointRatio;
	public float attack;
	public float risingAttack;
	public byte attribute1st;
	public byte attribute2nd;
	public uint attrAttack;
	public uint risingAttrAttack;
	public float correct;
	public string[] shot;
	public float defence;
	public float risingDefence;
	public uint overrideMaskId;
	/// <summary>
	/// Array columns are stored as separate arrays.
	/// </summary>
	public float[] registAry;
	public byte weakAttr;
	public string[] registIcons;
	public byte longWepResistType;
	public float longWepResist;
	public byte shortWepResistType;
	public float shortWepResist;
	public string badStatusResist;
	public string[] actionSpawn;
	public string[] actionLeave;
	public string[] actionMain;
	public string[] actionPath;
	public string[] logic;
	public string[] targetNode;
	/// <summary>
	/// Nothing in this class ties the length of this array to that of targetNode or any other array
	/// column.
	/// </summary>
	public float[] targetRadius;
	public string[] childIds;
	public string[] childNodes;
	public uint link;
	public uint childChain;
	public uint spawnLimit;
	public string effectNode;
	public uint shieldType;
	public float shieldAngle;
	public float cameraDist;
	public float cameraStart;
	public float cameraFix;
	public string[] demoCameras;
	public uint bonusBuffId;
	}

	/// <summary>
	/// The row storage that Unity serializes; its order sets the indexes the base methods use.
	/// </summary>
	[SerializeField] private Data[] datas_;

	/// <summary>
	/// Exposes the rows to the base as DataBase[]; writing a plain DataBase into the returned array
	/// would throw ArrayTypeMismatchException.
	/// </summary>
	protected override DataBase[] datas{ get { return datas_; } }
}
