using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScriptableTable
/// </summary>
public class BulletparameterTable : ScriptableTableBase
{

	/// <summary>
	/// One bullet parameter row keyed by a string id. String columns are offset and length pairs
	/// into strBuffer_, and array columns hold a varying number of values.
	/// </summary>
	[System.Serializable]
	struct Data
	{
		public ScriptableTableBase.StringType id;
		public sbyte usage;
		public sbyte groupId;
		public sbyte contactAttack;
		public ScriptableTableBase.StringType overrideEffectSet;
		public ScriptableTableBase.StringType effectId;
		public ScriptableTableBase.StringType muzzleEffectId;
		public ScriptableTableBase.StringType endLifeTimeEffectId;
		public ScriptableTableBase.FloatArray effectScale;
		public ScriptableTableBase.FloatArray muzzleEffectScale;
		public ScriptableTableBase.FloatArray endLifeTimeEffectScale;
		public float collisionRadius;
		public float collisionRadius2;
		public float angle;
		public float damageRatio;
		public byte knockBackType;
		public float knockBackForce;
		public float blowOutTime;
		public float blowOutForce;
		public sbyte hitDelete;
		public float hitDelay;
		public float hitCountMax;
		public int hitLife;
		public ScriptableTableBase.StringType hitEffectId;
		public ScriptableTableBase.FloatArray hitEffectScale;
		public ScriptableTableBase.UIntArray hitSeIds;
		public ScriptableTableBase.FloatArray hitStop;
		public float spDampRatio;
		public float spDampResetTime;
		public int eventType;
		public sbyte eventDirType;
		public ScriptableTableBase.StringType eventBulletId;
		public uint eventBulletSeId;
		public float scaleEaseTime;
		public sbyte skillEventType;
		public ScriptableTableBase.UIntArray skillEventIds;
		public byte scaleEaseType;
		public ScriptableTableBase.FloatArray scaleEaseValue;
		public ScriptableTableBase.FloatArray scaleEaseStartValue;
		public ScriptableTableBase.FloatArray scaleEaseEndValue;
		public ScriptableTableBase.FloatArray shakeParams;
		public byte attribute1st;
		public byte attribute2nd;
		public ScriptableTableBase.StringType badStatusWreak;
		public sbyte setoffType;
		public ScriptableTableBase.FloatArray setoffValues;
		public sbyte setoffDeleteType;
		public sbyte shellEffectType;
		public ScriptableTableBase.FloatArray shellEffectParams;
		public uint ballisticsId;
	}

	[SerializeField]
	Data[] data_;

	/// <summary>
	/// Keys is returned in data_ order, and each call rebuilds the whole array with one Substring
	/// per row.
	/// </summary>
	public override string[] Keys {
		get {
			string[] keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}

	public override int Count{
		get {
			return data_.Length;
		}
	}


	/// <summary>
	/// Builds the hash-to-row index when the asset is enabled. An empty table leaves keySlot_ as it
	/// was.
	/// </summary>
	void OnEnable()
	{
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			// The hash is computed over the exact id text. Any caller key must be computed the
			// same way.
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Two rows with the same id, or two ids sharing a CRC32, make Add throw.
			keySlot_.Add(key, i);
		}
		// The asset is marked not editable only after a successful build.
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Getter function for Id column.
	/// </summary>
	public string getId( uint key )
	{
		int slot = -1;
		// Every getter does a single lookup. A miss gives null for strings and arrays, and 0 for
		// numbers.
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].id;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Usage column.
	/// </summary>
	public sbyte getUsage( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored 0.
			return data_[slot].usage;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for GroupId column.
	/// </summary>
	public sbyte getGroupId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].groupId;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for ContactAttack column.
	/// </summary>
	public sbyte getContactAttack( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].contactAttack;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for OverrideEffectSet column.
	/// </summary>
	public string getOverrideEffectSet( uint key )
	{
		int slot = -1;
		// Each call cuts a new string from strBuffer_.
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].overrideEffectSet;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Effect Id column.
	/// </summary>
	public string getEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].effectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Muzzle Effect Id column.
	/// </summary>
	public string getMuzzleEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].muzzleEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for End LifeTime Effect Id column.
	/// </summary>
	public string getEndLifeTimeEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].endLifeTimeEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Effect Scale column.
	/// </summary>
	public ParameterTable.IArray<float> getEffectScale( uint key )
	{
		int slot = -1;
		// This returns null when the key is absent. Check before reading elements.
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].effectScale;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Muzzle Effect Scale column.
	/// </summary>
	public ParameterTable.IArray<float> getMuzzleEffectScale( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].muzzleEffectScale;
		}
		return null;
	}

	/// <summary>
	/// Getter function for End LifeTime Effect Scale column.
	/// </summary>
	public ParameterTable.IArray<float> getEndLifeTimeEffectScale( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].endLifeTimeEffectScale;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Collision Radius column.
	/// </summary>
	public float getCollisionRadius( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// An unknown key yields 0, the same as a stored radius of 0.
			return data_[slot].collisionRadius;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for Collision Radius2 column.
	/// </summary>
	public float getCollisionRadius2( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].collisionRadius2;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for Angle column.
	/// </summary>
	public float getAngle( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].angle;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for Damage Ratio column.
	/// </summary>
	public float getDamageRatio( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].damageRatio;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for KnockBackType column.
	/// </summary>
	public byte getKnockBackType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].knockBackType;
		}
		return (byte)default;
	}

	/// <summary>
	/// Getter function for KnockBackForce column.
	/// </summary>
	public float getKnockBackForce( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].knockBackForce;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for BlowOut time column.
	/// </summary>
	public float getBlowOutTime( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].blowOutTime;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for BlowOut force column.
	/// </summary>
	public float getBlowOutForce( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].blowOutForce;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for HitDelete column.
	/// </summary>
	public sbyte getHitDelete( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].hitDelete;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for HitDelay column.
	/// </summary>
	public float getHitDelay( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].hitDelay;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for HitCount column.
	/// </summary>
	public float getHitCountMax( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// This column is stored as a float even though it is named as a count.
			return data_[slot].hitCountMax;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for HitLife column.
	/// </summary>
	public int getHitLife( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored 0.
			return data_[slot].hitLife;
		}
		return (int)default;
	}

	/// <summary>
	/// Getter function for Hit_Effect_Id column.
	/// </summary>
	public string getHitEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].hitEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Hit_Effect_Scale column.
	/// </summary>
	public ParameterTable.IArray<float> getHitEffectScale( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].hitEffectScale;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Hit_Se_Id column.
	/// </summary>
	public ParameterTable.IArray<uint> getHitSeIds( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].hitSeIds;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Hit_Stop column.
	/// </summary>
	public ParameterTable.IArray<float> getHitStop( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// This returns null for an unknown key, not an empty array.
			return data_[slot].hitStop;
		}
		return null;
	}

	/// <summary>
	/// Getter function for SpDampRatio column.
	/// </summary>
	public float getSpDampRatio( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].spDampRatio;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for SpDampResetTime column.
	/// </summary>
	public float getSpDampResetTime( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].spDampResetTime;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for EventType column.
	/// </summary>
	public int getEventType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored event type of 0.
			return data_[slot].eventType;
		}
		return (int)default;
	}

	/// <summary>
	/// Getter function for EventType column.
	/// </summary>
	public sbyte getEventDirType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// This reads eventDirType, although its summary names EventType.
			return data_[slot].eventDirType;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for EventBullet ID column.
	/// </summary>
	public string getEventBulletId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].eventBulletId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for EventBullet SE ID column.
	/// </summary>
	public uint getEventBulletSeId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored sound id of 0.
			return data_[slot].eventBulletSeId;
		}
		return (uint)default;
	}

	/// <summary>
	/// Getter function for ScaleEaseTime column.
	/// </summary>
	public float getScaleEaseTime( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].scaleEaseTime;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for skillEventType column.
	/// </summary>
	public sbyte getSkillEventType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].skillEventType;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for skillEventId column.
	/// </summary>
	public ParameterTable.IArray<uint> getSkillEventIds( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// This returns null for an unknown key.
			return data_[slot].skillEventIds;
		}
		return null;
	}

	/// <summary>
	/// Getter function for ScaleEaseType column.
	/// </summary>
	public byte getScaleEaseType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].scaleEaseType;
		}
		return (byte)default;
	}

	/// <summary>
	/// Getter function for ScaleEaseValue column.
	/// </summary>
	public ParameterTable.IArray<float> getScaleEaseValue( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].scaleEaseValue;
		}
		return null;
	}

	/// <summary>
	/// Getter function for ScaleEaseStartValue column.
	/// </summary>
	public ParameterTable.IArray<float> getScaleEaseStartValue( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].scaleEaseStartValue;
		}
		return null;
	}

	/// <summary>
	/// Getter function for ScaleEaseEndValue column.
	/// </summary>
	public ParameterTable.IArray<float> getScaleEaseEndValue( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].scaleEaseEndValue;
		}
		return null;
	}

	/// <summary>
	/// Getter function for shakeParams column.
	/// </summary>
	public ParameterTable.IArray<float> getShakeParams( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].shakeParams;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Attribute1st column.
	/// </summary>
	public byte getAttribute1st( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].attribute1st;
		}
		return (byte)default;
	}

	/// <summary>
	/// Getter function for Attribute2nd column.
	/// </summary>
	public byte getAttribute2nd( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].attribute2nd;
		}
		return (byte)default;
	}

	/// <summary>
	/// Getter function for badStatusWreak column.
	/// </summary>
	public string getBadStatusWreak( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].badStatusWreak;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for SetoffType column.
	/// </summary>
	public sbyte getSetoffType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].setoffType;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for SetoffValues column.
	/// </summary>
	public ParameterTable.IArray<float> getSetoffValues( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].setoffValues;
		}
		return null;
	}

	/// <summary>
	/// Getter function for SetoffDeleteType column.
	/// </summary>
	public sbyte getSetoffDeleteType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].setoffDeleteType;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for ShellEffectType column.
	/// </summary>
	public sbyte getShellEffectType( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].shellEffectType;
		}
		return (sbyte)default;
	}

	/// <summary>
	/// Getter function for ShellEffectParams column.
	/// </summary>
	public ParameterTable.IArray<float> getShellEffectParams( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].shellEffectParams;
		}
		return null;
	}

	/// <summary>
	/// Getter function for BallisticsId column.
	/// </summary>
	public uint getBallisticsId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored ballistics id of 0.
			return data_[slot].ballisticsId;
		}
		return (uint)default;
	}
}
