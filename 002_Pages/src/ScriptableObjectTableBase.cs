//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
using UnityEngine;

/// <summary>
/// Base for serialized tables: each subclass supplies its row array through datas, and the
/// index-based helpers read ids and set the edit flag on those rows.
/// </summary>
public abstract class ScriptableObjectTableBase : ScriptableObject
{
	[System.Serializable]
	public class DataBase
	{
		public bool editSelect;
		
		public string id;
	}

	public enum Type
	{
		Global = 0,
		Player = 1,
		Enemy = 2,
	}

	[SerializeField]protected Type type_;

	protected abstract DataBase[] datas { get; }

	public int dataCount { get { return datas.Length; } }

	public string getId(int index)
	{
		// The index must be between 0 and dataCount minus 1, or an IndexOutOfRangeException is
		// thrown.
		return datas[index].id;
	}
	
	public void editSelect(int index, bool on)
	{
		// Only the editSelect flag is changed, and it is stored on the row itself.
		datas[index].editSelect = on;
	}
}
