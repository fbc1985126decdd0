/*
 * Loads a serialized array of rows and answers one-field lookups by a 32-bit key. OnEnable has to
 * run before any getter: it hashes each row's id text, cut from the shared strBuffer_, with
 * CRC32.compute seeded with uint.MaxValue, and stores hash to row index in keySlot_. Each getter
 * resolves the key through keySlot_ and reads one field of that row. String fields hold an offset
 * and a length into strBuffer_ and are cut out again on every call. A key with no row gives null,
 * 0 or false rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;
using ParameterTable;
using UnityEngine;

public class Weapon_BaseTable : ScriptableTableBase
{
    /// <summary>
    /// One struct per row, filled by Unity serialization. A row's position in this array is the
    /// index OnEnable stores in keySlot_, so the map must be rebuilt whenever the array changes.
    /// </summary>
    [SerializeField]
    Data[]
    	data_;

    /// <summary>
    /// StringType fields hold offset and len into strBuffer_, not text, and StringArray holds a
    /// list of such pairs. Unity matches saved values to these fields by name, so renaming a field
    /// loses its stored data.
    /// </summary>
    [Serializable]
    struct Data
    {
    	public StringType id;
    	public StringType name;
    	public StringType desc;
    	public StringType reading;
    	public StringType shortDesc;
    	public StringType attachmentId;
    	public StringType shotId;
    	public StringType attackId;
    	public StringType comboId;
    	public uint armaSeriesId;
    	public byte category;
    	public byte type;
    	public StringArray passiveSkills;
    	public UShortArray passiveSkillsOpenLevel;
    	public int hpMin;
    	public int hpMax;
    	public int atkMin;
    	public int atkMax;
    	public int defMin;
    	public int defMax;
    	public int spdMin;
    	public int spdMax;
    	public int longAtkMin;
    	public int longAtkMax;
    	public IntArray longAttrMin;
    	public IntArray longAttrMax;
    	public int shortAtkMin;
    	public int shortAtkMax;
    	public IntArray shortAttrMin;
    	public IntArray shortAttrMax;
    	public float spPoint;
    	public uint gradeupType;
    	public uint gradeupItem;
    	public int cost;
    	public byte memocaSlotCount;
    	public bool isDefault;
    	public byte attribute1st;
    	public byte attribute2nd;
    	public uint actressId;
    	public uint qualityType;
    	public ushort maxLv;
    	public ushort materialExp;
    	public float enhanceCostScale;
    	public uint company;
    }

	/// <summary>
	/// Builds the id strings in row order on every read, one new Substring per row, so entry i
	/// names row i. The size comes from Count, which reads data_.Length, so data_ must be assigned.
	/// </summary>
	public override string[] Keys
	{
		get {
		    string[]
		    	keys = new string[Count];
		    for (int i = 0; i < data_.Length; ++i) {
		        keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
		    }
		    return keys;
		}
	}

	public override int Count { get { return data_.Length; } }

    /// <summary>
    /// Unity calls this when the asset is loaded or enabled, and it builds the map every getter
    /// depends on. With a null or empty data_ it returns before touching keySlot_ or hideFlags.
    /// </summary>
    void OnEnable()
    {
        if (data_ == null || data_.Length == 0) {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            // The hash is taken of the id text itself. A lookup only matches if the caller passes
            // CRC32.compute of the same string with the same uint.MaxValue seed.
            uint hash = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Dictionary.Add throws ArgumentException when two ids give the same hash. That ends
            // the loop, leaving later rows unmapped and hideFlags unchanged.
            keySlot_.Add(hash, i);
        }
        // Reached only after every row is mapped; it makes the asset read-only in the Unity
        // Inspector.
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Returns the id text of the row whose hash is key, or null if no row has it. The -1 start
    /// value is always overwritten by TryGetValue, so it never reaches data_.
    /// </summary>
    public string getId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].id;
            // Substring makes a new string on each call. For example, offset 12 with len 5 returns
            // characters 12 through 16 of strBuffer_.
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    /// <summary>
    /// Each string getter from here to getComboId follows the getId pattern, reading its own slice
    /// and returning null on a missing key.
    /// </summary>
    public string getName(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].name;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getDesc(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].desc;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getReading(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].reading;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getShortDesc(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].shortDesc;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getAttachmentId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].attachmentId;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getShotId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].shotId;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getAttackId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].attackId;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public string getComboId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].comboId;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    /// <summary>
    /// Numeric getters return 0 on a missing key, so a miss looks the same as a row that stores 0.
    /// </summary>
    public uint getArmaSeriesId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].armaSeriesId;
        }
        return 0;
    }

    public byte getCategory(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].category;
        }
        return 0;
    }

    public byte getType(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].type;
        }
        return 0;
    }

    /// <summary>
    /// Builds a new string array on every call by cutting each offset/len pair of passiveSkills out
    /// of strBuffer_, in stored order, then wraps it in CSharpArray. An empty list gives an empty
    /// array; a missing key gives null.
    /// </summary>
    public IArray<string> getPassiveSkills(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return new CSharpArray<string>(data_[i].passiveSkills.Select((var_i) => {
                return strBuffer_.Substring(var_i.offset, var_i.len);
            }).ToArray());
        }
        return null;
    }

    /// <summary>
    /// Returns the row's stored list as IArray&lt;ushort&gt;, or null on a missing key. Pairing its
    /// entries with getPassiveSkills by index depends on the data giving both lists the same
    /// length, since nothing here compares them.
    /// </summary>
    public IArray<ushort> getPassiveSkillsOpenLevel(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].passiveSkillsOpenLevel;
        }
        return null;
    }

    /// <summary>
    /// Min and max values are stored as separate fields and returned exactly as stored. Nothing
    /// here orders them or checks that min is not above max.
    /// </summary>
    public int getHpMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].hpMin;
        }
        return 0;
    }

    public int getHpMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].hpMax;
        }
        return 0;
    }

    public int getAtkMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].atkMin;
        }
        return 0;
    }

    public int getAtkMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].atkMax;
        }
        return 0;
    }

    public int getDefMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].defMin;
        }
        return 0;
    }

    public int getDefMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].defMax;
        }
        return 0;
    }

    public int getSpdMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].spdMin;
        }
        return 0;
    }

    public int getSpdMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].spdMax;
        }
        return 0;
    }

    public int getLongAtkMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].longAtkMin;
        }
        return 0;
    }

    public int getLongAtkMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].longAtkMax;
        }
        return 0;
    }

    /// <summary>
    /// Returns the row's int list as IArray&lt;int&gt;, or null on a missing key, so callers must
    /// check for null before indexing.
    /// </summary>
    public IArray<int> getLongAttrMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].longAttrMin;
        }
        return null;
    }

    public IArray<int> getLongAttrMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].longAttrMax;
        }
        return null;
    }

    public int getShortAtkMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].shortAtkMin;
        }
        return 0;
    }

    public int getShortAtkMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].shortAtkMax;
        }
        return 0;
    }

    public IArray<int> getShortAttrMin(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].shortAttrMin;
        }
        return null;
    }

    public IArray<int> getShortAttrMax(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].shortAttrMax;
        }
        return null;
    }

    /// <summary>
    /// Float getters also return 0 on a missing key.
    /// </summary>
    public float getSpPoint(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].spPoint;
        }
        return 0;
    }

    public uint getGradeupType(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupType;
        }
        return 0;
    }

    public uint getGradeupItem(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupItem;
        }
        return 0;
    }

    public int getCost(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].cost;
        }
        return 0;
    }

    public byte getMemocaSlotCount(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].memocaSlotCount;
        }
        return 0;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so a missing key returns false and data_ is never indexed
    /// with the unset i.
    /// </summary>
    public bool getIsDefault(uint key)
    {
        int
        	i = -1;
        return keySlot_.TryGetValue(key, out i) && data_[i].isDefault;
    }

    public byte getAttribute1st(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].attribute1st;
        }
        return 0;
    }

    public byte getAttribute2nd(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].attribute2nd;
        }
        return 0;
    }

    public uint getActressId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].actressId;
        }
        return 0;
    }

    public uint getQualityType(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].qualityType;
        }
        return 0;
    }

    public ushort getMaxLv(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].maxLv;
        }
        return 0;
    }

    public ushort getMaterialExp(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].materialExp;
        }
        return 0;
    }

    public float getEnhanceCostScale(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].enhanceCostScale;
        }
        return 0;
    }

    /// <summary>
    /// Like every numeric getter here, returns 0 when no row has the key.
    /// </summary>
    public uint getCompany(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].company;
        }
        return 0;
    }

}
