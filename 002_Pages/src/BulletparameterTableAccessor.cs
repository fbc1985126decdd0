/*
 * Presents two bullet parameter tables, the player table and the enemy table, as one lookup. The
 * constructor loads both into accessors_, keyed by the first character of each table name, then
 * hands the merged, de-duplicated key list to the base TableHashMap. Every getter picks a table
 * through getTable, which matches the key's first character ('p' or 'e') and otherwise falls back
 * to the first table the dictionary yields, then forwards the same key or hash to that table. Hash
 * overloads turn the hash back into a key with the inherited getKeyFromHash, only to choose the
 * table. Dispose releases each owned table.
 */
using System.Collections.Generic;
using System.Linq;

using MsgPackTable;
using ParameterTable;

/// <summary>
/// Bulletparameterテーブルアクセサー.
/// </summary>
public sealed class BulletparameterTableAccessor : TableHashMap
{
	/// <summary>
	/// Owns one loaded table per merged name, keyed by that name's first character; for the two
	/// names used here that is 'p' and 'e'. It is null before loading and after release, and
	/// getTable needs it to hold at least one entry.
	/// </summary>
	private Dictionary<char, BulletparameterTableAccessorBase> accessors_;
	/// <summary>
	/// Sum of the row counts of the loaded tables. Unlike Keys it keeps duplicates, so a key
	/// present in both tables is counted twice: 3 player rows plus 4 enemy rows with one shared key
	/// gives Count 7 but Keys.Length 6.
	/// </summary>
	private int mergeCount_;
	/// <summary>
	/// Lazily built cache for Keys; release sets it to null so the next read rebuilds it from the
	/// tables loaded at that time.
	/// </summary>
	private string[] mergeKeys_;

	public BulletparameterTableAccessor() : base()
	{
		// Loading must come before the next line, because Keys enumerates accessors_ and would
		// fail while it is still null. Each name's first character becomes its routing key, so the
		// names must start with different letters; Dictionary.Add throws on a repeat.
		mergeTableData("playerBulletParameter","enemyBulletParameter");
		// Passes the merged key list to the base class; the hash-keyed overloads rely on the
		// inherited getKeyFromHash to recover a key from a hash.
		resetHash2KeyMap(Keys);
	}

	protected override void Dispose(bool disposing)
	{
		// Only an explicit Dispose releases the owned tables; when called with false, only the
		// base class cleanup runs.
		if(disposing) {
			release();
		}

		base.Dispose(disposing);
	}

	private void release()
	{
		if(accessors_ != null) {
			foreach(KeyValuePair<char, BulletparameterTableAccessorBase> item in accessors_) {
				// Each loaded table is owned here and is disposed together with this accessor.
				item.Value.Dispose();
			}
			accessors_.Clear();
			accessors_ = null;
		}
		
		// Clearing the cache makes Keys rebuild on its next read.
		mergeKeys_ = null;
	}

	/// <summary>
	/// キーリスト
	/// </summary>
	public string[] Keys {
		get {
			// Built once: concatenates every table's keys in dictionary order and drops repeats
			// with Distinct, which keeps the first occurrence. Reading Keys requires accessors_ to
			// be non-null.
			if(mergeKeys_ == null) {
				List<string> list = new List<string>();
				foreach(KeyValuePair<char, BulletparameterTableAccessorBase> item in accessors_) {
					list.AddRange(item.Value.Keys);
				}
				mergeKeys_ = list.Distinct().ToArray();
			}
			
			return mergeKeys_;
		}
	}

	/// <summary>
	/// 件数.
	/// </summary>
	public int Count {
		get {
			return mergeCount_;
		}
	}

	/// <summary>
	/// キーが存在するかチェックする.
	/// </summary>
	public bool containsKey(string key)
	{
		// A null or empty key, or no loaded tables, reports false instead of being routed.
		if(accessors_ == null || string.IsNullOrEmpty(key)) {
			return false;
		}

		List<char> tableIndexes = new List<char>(accessors_.Keys);
		// Unlike the getters, this asks every table rather than only the one the first character
		// selects, so it returns true if any table holds the key.
		foreach(var item in accessors_) {
			if(!item.Value.containsKey(key)) {
				continue;
			}

			return true;
		}

		return false;
	}

	public bool containsKeyHash(uint keyHash)
	{
		// The base class maps the hash back to its string key; the result then goes through the
		// same null and empty checks as containsKey.
		string key = getKeyFromHash(keyHash);
		return containsKey(key);
    }

	/// <summary>
	/// 指定したテーブルを結合する.
	/// </summary>
	private void mergeTableData(params string[] tableNames)
	{
		// A null or empty name list leaves any previously loaded tables untouched.
		if(tableNames == null || tableNames.Length == 0) {
			return;
		}

		// Disposes tables from an earlier load before the dictionary is replaced.
		release();
		accessors_ = new Dictionary<char, BulletparameterTableAccessorBase>();
		for(int i = 0; i < tableNames.Length; ++i) {
			// The routing key is the name's first character: "playerBulletParameter" is stored
			// under 'p' and "enemyBulletParameter" under 'e'.
			accessors_.Add(tableNames[i][0], new BulletparameterTableAccessorBase(tableNames[i], false));
		}

		foreach(var item in accessors_) {
			mergeCount_ += item.Value.Count;
		}
	}

	private BulletparameterTableAccessorBase getTable(string key)
	{
		// With no key to route by, the first table the dictionary yields is used.
		if(string.IsNullOrEmpty(key)) {
			var value = accessors_.First().Value;
			return value;
		}

		BulletparameterTableAccessorBase table = null;
		// Routing looks only at the key's first character: a key starting with 'e' goes to the
		// enemy table, while a key starting with any other unregistered letter falls back to the
		// first table, even if another table holds that key.
		if(accessors_.TryGetValue(key[0], out table)) {
			return table;
		}
		else {
			var value = accessors_.First().Value;
			return value;
		}
	}

	private BulletparameterTableAccessorBase getTable(uint keyHash)
	{
		// The hash is converted to a key only to choose a table; the hash getters still pass the
		// original hash to that table.
		return getTable(getKeyFromHash(keyHash));
	}

	/// <summary>
	/// Each string-keyed getter routes the key through getTable and returns what the selected table
	/// yields for the same key, so a key stored only in a table its first character does not select
	/// is looked up in the other table.
	/// </summary>
	public string getId(string key)
	{
		return getTable(key).getId(key);
	}

	public sbyte getUsage(string key)
	{
		return getTable(key).getUsage(key);
	}

	public sbyte getGroupId(string key)
	{
		return getTable(key).getGroupId(key);
	}

	public sbyte getContactAttack(string key)
	{
		return getTable(key).getContactAttack(key);
	}

	public string getOverrideEffectSet(string key)
	{
		return getTable(key).getOverrideEffectSet(key);
	}

	public string getEffectId(string key)
	{
		return getTable(key).getEffectId(key);
	}

	public string getMuzzleEffectId(string key)
	{
		return getTable(key).getMuzzleEffectId(key);
	}

	public string getEndLifeTimeEffectId(string key)
	{
		return getTable(key).getEndLifeTimeEffectId(key);
	}

	/// <summary>
	/// Array-valued fields come back as the selected table's IArray, passed through as returned.
	/// </summary>
	public IArray<float> getEffectScale(string key)
	{
		return getTable(key).getEffectScale(key);
	}

	public IArray<float> getMuzzleEffectScale(string key)
	{
		return getTable(key).getMuzzleEffectScale(key);
	}

	public IArray<float> getEndLifeTimeEffectScale(string key)
	{
		return getTable(key).getEndLifeTimeEffectScale(key);
	}

	public float getCollisionRadius2(string key)
	{
		return getTable(key).getCollisionRadius2(key);
	}

	public float getDamageRatio(string key)
	{
		return getTable(key).getDamageRatio(key);
	}

	public byte getKnockBackType(string key)
	{
		return getTable(key).getKnockBackType(key);
	}

	public float getKnockBackForce(string key)
	{
		return getTable(key).getKnockBackForce(key);
	}

	public float getBlowOutTime(string key)
	{
		return getTable(key).getBlowOutTime(key);
	}

	public float getBlowOutForce(string key)
	{
		return getTable(key).getBlowOutForce(key);
	}

	public sbyte getHitDelete(string key)
	{
		return getTable(key).getHitDelete(key);
	}

	public float getHitDelay(string key)
	{
		return getTable(key).getHitDelay(key);
	}

	public float getHitCountMax(string key)
	{
		return getTable(key).getHitCountMax(key);
	}

	public int getHitLife(string key)
	{
		return getTable(key).getHitLife(key);
	}

	public string getHitEffectId(string key)
	{
		return getTable(key).getHitEffectId(key);
	}

	public IArray<float> getHitEffectScale(string key)
	{
		return getTable(key).getHitEffectScale(key);
	}

	public IArray<uint> getHitSeIds(string key)
	{
		return getTable(key).getHitSeIds(key);
	}

	public IArray<float> getHitStop(string key)
	{
		return getTable(key).getHitStop(key);
	}

	public float getSpDampRatio(string key)
	{
		return getTable(key).getSpDampRatio(key);
	}

	public float getSpDampResetTime(string key)
	{
		return getTable(key).getSpDampResetTime(key);
	}

	public int getEventType(string key)
	{
		return getTable(key).getEventType(key);
	}

	public string getEventBulletId(string key)
	{
		return getTable(key).getEventBulletId(key);
	}

	public uint getEventBulletSeId(string key)
	{
		return getTable(key).getEventBulletSeId(key);
	}

	public sbyte getSkillEventType(string key)
	{
		return getTable(key).getSkillEventType(key);
	}

	public IArray<uint> getSkillEventIds(string key)
	{
		return getTable(key).getSkillEventIds(key);
	}

	public float getScaleEaseTime(string key)
	{
		return getTable(key).getScaleEaseTime(key);
	}

	public byte getScaleEaseType(string key)
	{
		return getTable(key).getScaleEaseType(key);
	}

	public IArray<float> getScaleEaseValue(string key)
	{
		return getTable(key).getScaleEaseValue(key);
	}

	public IArray<float> getScaleEaseStartValue(string key)
	{
		return getTable(key).getScaleEaseStartValue(key);
	}

	public IArray<float> getScaleEaseEndValue(string key)
	{
		return getTable(key).getScaleEaseEndValue(key);
	}

	public IArray<float> getShakeParams(string key)
	{
		return getTable(key).getShakeParams(key);
	}

	public byte getAttribute1st(string key)
	{
		return getTable(key).getAttribute1st(key);
	}

	public byte getAttribute2nd(string key)
	{
		return getTable(key).getAttribute2nd(key);
	}

	public string getBadStatusWreak(string key)
	{
		return getTable(key).getBadStatusWreak(key);
	}

	public sbyte getSetoffType(string key)
	{
		return getTable(key).getSetoffType(key);
	}

	public IArray<float> getSetoffValues(string key)
	{
		return getTable(key).getSetoffValues(key);
	}

	public sbyte getSetoffDeleteType(string key)
	{
		return getTable(key).getSetoffDeleteType(key);
	}

	public sbyte getShellEffectType(string key)
	{
		return getTable(key).getShellEffectType(key);
	}

	public IArray<float> getShellEffectParams(string key)
	{
		return getTable(key).getShellEffectParams(key);
	}

	public uint getBallisticsId(string key)
	{
		return getTable(key).getBallisticsId(key);
	}



	/// <summary>
	/// Hash-keyed getters resolve the hash to a key only for routing, then query the chosen table
	/// with the hash itself, so both the base key map and that table must know the hash.
	/// </summary>
	public string getId(uint keyHash)
	{
		return getTable(keyHash).getId(keyHash);
	}

	public sbyte getUsage(uint keyHash)
	{
		return getTable(keyHash).getUsage(keyHash);
	}

	public sbyte getGroupId(uint keyHash)
	{
		return getTable(keyHash).getGroupId(keyHash);
	}

	public sbyte getContactAttack(uint keyHash)
	{
		return getTable(keyHash).getContactAttack(keyHash);
	}

	public string getOverrideEffectSet(uint keyHash)
	{
		return getTable(keyHash).getOverrideEffectSet(keyHash);
	}

	public string getEffectId(uint keyHash)
	{
		return getTable(keyHash).getEffectId(keyHash);
	}

	public string getMuzzleEffectId(uint keyHash)
	{
		return getTable(keyHash).getMuzzleEffectId(keyHash);
	}

	public string getEndLifeTimeEffectId(uint keyHash)
	{
		return getTable(keyHash).getEndLifeTimeEffectId(keyHash);
	}

	public IArray<float> getEffectScale(uint keyHash)
	{
		return getTable(keyHash).getEffectScale(keyHash);
	}

	public IArray<float> getMuzzleEffectScale(uint keyHash)
	{
		return getTable(keyHash).getMuzzleEffectScale(keyHash);
	}

	public IArray<float> getEndLifeTimeEffectScale(uint keyHash)
	{
		return getTable(keyHash).getEndLifeTimeEffectScale(keyHash);
	}

	public float getCollisionRadius2(uint keyHash)
	{
		return getTable(keyHash).getCollisionRadius2(keyHash);
	}

	/// <summary>
	/// getAngle exists only in this hash-keyed form; there is no string-keyed overload to keep in
	/// step.
	/// </summary>
	public float getAngle(uint keyHash)
	{
		return getTable(keyHash).getAngle(keyHash);
	}

	public float getDamageRatio(uint keyHash)
	{
		return getTable(keyHash).getDamageRatio(keyHash);
	}

	public byte getKnockBackType(uint keyHash)
	{
		return getTable(keyHash).getKnockBackType(keyHash);
	}

	public float getKnockBackForce(uint keyHash)
	{
		return getTable(keyHash).getKnockBackForce(keyHash);
	}

	public float getBlowOutTime(uint keyHash)
	{
		return getTable(keyHash).getBlowOutTime(keyHash);
	}

	public float getBlowOutForce(uint keyHash)
	{
		return getTable(keyHash).getBlowOutForce(keyHash);
	}

	public sbyte getHitDelete(uint keyHash)
	{
		return getTable(keyHash).getHitDelete(keyHash);
	}

	public float getHitDelay(uint keyHash)
	{
		return getTable(keyHash).getHitDelay(keyHash);
	}

	public float getHitCountMax(uint keyHash)
	{
		return getTable(keyHash).getHitCountMax(keyHash);
	}

	public int getHitLife(uint keyHash)
	{
		return getTable(keyHash).getHitLife(keyHash);
	}

	public string getHitEffectId(uint keyHash)
	{
		return getTable(keyHash).getHitEffectId(keyHash);
	}

	public IArray<float> getHitEffectScale(uint keyHash)
	{
		return getTable(keyHash).getHitEffectScale(keyHash);
	}

	public IArray<uint> getHitSeIds(uint keyHash)
	{
		return getTable(keyHash).getHitSeIds(keyHash);
	}

	public IArray<float> getHitStop(uint keyHash)
	{
		return getTable(keyHash).getHitStop(keyHash);
	}

	public float getSpDampRatio(uint keyHash)
	{
		return getTable(keyHash).getSpDampRatio(keyHash);
	}

	public float getSpDampResetTime(uint keyHash)
	{
		return getTable(keyHash).getSpDampResetTime(keyHash);
	}

	public int getEventType(uint keyHash)
	{
		return getTable(keyHash).getEventType(keyHash);
	}

	/// <summary>
	/// Like getAngle, getEventDirType exists only as a hash-keyed overload.
	/// </summary>
	public sbyte getEventDirType(uint keyHash)
	{
		return getTable(keyHash).getEventDirType(keyHash);
	}

	public string getEventBulletId(uint keyHash)
	{
		return getTable(keyHash).getEventBulletId(keyHash);
	}

	public uint getEventBulletSeId(uint keyHash)
	{
		return getTable(keyHash).getEventBulletSeId(keyHash);
	}

	public sbyte getSkillEventType(uint keyHash)
	{
		return getTable(keyHash).getSkillEventType(keyHash);
	}

	public IArray<uint> getSkillEventIds(uint keyHash)
	{
		return getTable(keyHash).getSkillEventIds(keyHash);
	}

	public float getScaleEaseTime(uint keyHash)
	{
		return getTable(keyHash).getScaleEaseTime(keyHash);
	}

	public byte getScaleEaseType(uint keyHash)
	{
		return getTable(keyHash).getScaleEaseType(keyHash);
	}

	public IArray<float> getScaleEaseValue(uint keyHash)
	{
		return getTable(keyHash).getScaleEaseValue(keyHash);
	}

	public IArray<float> getScaleEaseStartValue(uint keyHash)
	{
		return getTable(keyHash).getScaleEaseStartValue(keyHash);
	}

	public IArray<float> getScaleEaseEndValue(uint keyHash)
	{
		return getTable(keyHash).getScaleEaseEndValue(keyHash);
	}

	public IArray<float> getShakeParams(uint keyHash)
	{
		return getTable(keyHash).getShakeParams(keyHash);
	}

	public byte getAttribute1st(uint keyHash)
	{
		return getTable(keyHash).getAttribute1st(keyHash);
	}

	public byte getAttribute2nd(uint keyHash)
	{
		return getTable(keyHash).getAttribute2nd(keyHash);
	}

	public string getBadStatusWreak(uint keyHash)
	{
		return getTable(keyHash).getBadStatusWreak(keyHash);
	}

	public sbyte getSetoffType(uint keyHash)
	{
		return getTable(keyHash).getSetoffType(keyHash);
	}

	public IArray<float> getSetoffValues(uint keyHash)
	{
		return getTable(keyHash).getSetoffValues(keyHash);
	}

	public sbyte getSetoffDeleteType(uint keyHash)
	{
		return getTable(keyHash).getSetoffDeleteType(keyHash);
	}

	public sbyte getShellEffectType(uint keyHash)
	{
		return getTable(keyHash).getShellEffectType(keyHash);
	}

	public IArray<float> getShellEffectParams(uint keyHash)
	{
		return getTable(keyHash).getShellEffectParams(keyHash);
	}

	/// <summary>
	/// A table column becomes reachable through this merged accessor only once a forwarder for it
	/// exists in the string or hash section, or both.
	/// </summary>
	public uint getBallisticsId(uint keyHash)
	{
		return getTable(keyHash).getBallisticsId(keyHash);
	} 
}
