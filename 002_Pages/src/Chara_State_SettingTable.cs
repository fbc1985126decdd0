/*
 * Holds a serialized table of rows, each made of an id string and a fixed set of string-array
 * columns, with all text stored as offset and len pairs into the string buffer strBuffer_
 * inherited from ScriptableTableBase. When the object is enabled, OnEnable walks data_, hashes
 * each row's id text with PMath.CRC32.compute and records the row's position in the inherited
 * keySlot_ dictionary. Each public getter takes such a hash as its key, finds the row position in
 * keySlot_, and cuts the requested column's strings out of strBuffer_, returning null when the key
 * is not present. Keys and Count read data_ directly, but every getter reads keySlot_, so OnEnable
 * must have indexed a non-empty data_ before any lookup.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows live in data_, while the text they point into and the key-to-row map are the inherited
/// strBuffer_ and keySlot_; a row is only readable together with the buffer its offsets were built
/// against.
/// </summary>
public class Chara_State_SettingTable : ScriptableTableBase
{
	/// <summary>
	/// [System.Serializable] lets Unity store this private struct as the elements of data_. Unity
	/// matches serialized fields by name, so renaming or removing a field below leaves that
	/// column's stored values unread by this class on existing assets.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// The row identifier, held as an offset and len into strBuffer_ rather than as its own
		/// string. Its text is what OnEnable hashes to build the lookup key, and what Keys and
		/// getId hand back.
		/// </summary>
		public ScriptableTableBase.StringType id;
		/// <summary>
		/// Each StringArray column is a sequence of offset and len entries, one per string value.
		/// The getter of the same name turns each entry into a substring of strBuffer_, so a column
		/// holding three entries yields a three-element array in the same order.
		/// </summary>
		public ScriptableTableBase.StringArray n01;
		public ScriptableTableBase.StringArray n02;
		public ScriptableTableBase.StringArray n03;
		public ScriptableTableBase.StringArray n04;
		public ScriptableTableBase.StringArray n05;
		public ScriptableTableBase.StringArray n06;
		public ScriptableTableBase.StringArray n07;
		public ScriptableTableBase.StringArray n08;
		public ScriptableTableBase.StringArray n09;
		public ScriptableTableBase.StringArray n10;
		public ScriptableTableBase.StringArray n11;
		public ScriptableTableBase.StringArray n12;
		public ScriptableTableBase.StringArray n13;
		public ScriptableTableBase.StringArray n14;
		public ScriptableTableBase.StringArray n15;
		public ScriptableTableBase.StringArray n16;
		public ScriptableTableBase.StringArray n17;
		public ScriptableTableBase.StringArray n18;
		public ScriptableTableBase.StringArray n19;
		public ScriptableTableBase.StringArray n20;
		public ScriptableTableBase.StringArray n21;
		public ScriptableTableBase.StringArray n22;
		public ScriptableTableBase.StringArray n23;
		public ScriptableTableBase.StringArray n24;
		public ScriptableTableBase.StringArray n25;
		public ScriptableTableBase.StringArray n26;
		public ScriptableTableBase.StringArray n27;
		public ScriptableTableBase.StringArray n28;
		public ScriptableTableBase.StringArray n29;
		public ScriptableTableBase.StringArray n30;
		public ScriptableTableBase.StringArray n31;
		public ScriptableTableBase.StringArray n32;
		public ScriptableTableBase.StringArray n33;
		public ScriptableTableBase.StringArray n34;
		public ScriptableTableBase.StringArray n35;
		public ScriptableTableBase.StringArray n36;
		public ScriptableTableBase.StringArray n37;
		public ScriptableTableBase.StringArray n38;
		public ScriptableTableBase.StringArray n39;
		public ScriptableTableBase.StringArray n40;
		public ScriptableTableBase.StringArray n41;
		public ScriptableTableBase.StringArray n42;
		public ScriptableTableBase.StringArray n43;
		public ScriptableTableBase.StringArray n44;
		public ScriptableTableBase.StringArray n45;
		public ScriptableTableBase.StringArray n46;
		public ScriptableTableBase.StringArray n47;
		public ScriptableTableBase.StringArray n48;
		public ScriptableTableBase.StringArray n49;
		public ScriptableTableBase.StringArray n50;
		public ScriptableTableBase.StringArray n51;
		public ScriptableTableBase.StringArray n52;
		public ScriptableTableBase.StringArray n53;
		public ScriptableTableBase.StringArray n54;
		public ScriptableTableBase.StringArray n55;
		public ScriptableTableBase.StringArray n56;
		public ScriptableTableBase.StringArray n57;
		public ScriptableTableBase.StringArray n58;
		public ScriptableTableBase.StringArray n59;
		public ScriptableTableBase.StringArray n60;
		public ScriptableTableBase.StringArray n61;
		public ScriptableTableBase.StringArray n62;
		public ScriptableTableBase.StringArray n63;
		public ScriptableTableBase.StringArray n64;
		public ScriptableTableBase.StringArray n65;
		public ScriptableTableBase.StringArray n66;
		public ScriptableTableBase.StringArray n67;
		public ScriptableTableBase.StringArray n68;
		/// <summary>
		/// From here the names switch to four-digit numbering and the numbers start again at 0007.
		/// Each field still pairs with exactly one getter of the matching name, getN0007 for n0007
		/// and so on, and n0007 is a column separate from n07.
		/// </summary>
		public ScriptableTableBase.StringArray n0007;
		public ScriptableTableBase.StringArray n0008;
		public ScriptableTableBase.StringArray n0009;
		public ScriptableTableBase.StringArray n0010;
		public ScriptableTableBase.StringArray n0011;
		public ScriptableTableBase.StringArray n0012;
		public ScriptableTableBase.StringArray n0013;
		public ScriptableTableBase.StringArray n0014;
		public ScriptableTableBase.StringArray n0015;
		public ScriptableTableBase.StringArray n0016;
		public ScriptableTableBase.StringArray n0017;
		public ScriptableTableBase.StringArray n0018;
		public ScriptableTableBase.StringArray n0019;
		public ScriptableTableBase.StringArray n0020;
		public ScriptableTableBase.StringArray n0021;
		public ScriptableTableBase.StringArray n0022;
		public ScriptableTableBase.StringArray n0023;
		public ScriptableTableBase.StringArray n0024;
		public ScriptableTableBase.StringArray n0025;
		public ScriptableTableBase.StringArray n0026;
		public ScriptableTableBase.StringArray n0027;
		public ScriptableTableBase.StringArray n0028;
		public ScriptableTableBase.StringArray n0029;
		public ScriptableTableBase.StringArray n0030;
		public ScriptableTableBase.StringArray n0031;
		public ScriptableTableBase.StringArray n0032;
		public ScriptableTableBase.StringArray n0033;
		public ScriptableTableBase.StringArray n0034;
		public ScriptableTableBase.StringArray n0035;
		public ScriptableTableBase.StringArray n0036;
		public ScriptableTableBase.StringArray n0037;
		public ScriptableTableBase.StringArray n0038;
		public ScriptableTableBase.StringArray n0039;
		public ScriptableTableBase.StringArray n0040;
		public ScriptableTableBase.StringArray n0041;
		public ScriptableTableBase.StringArray n0042;
		public ScriptableTableBase.StringArray n0043;
		public ScriptableTableBase.StringArray n0044;
		public ScriptableTableBase.StringArray n0045;
		public ScriptableTableBase.StringArray n0046;
		public ScriptableTableBase.StringArray n0047;
		public ScriptableTableBase.StringArray n0048;
		public ScriptableTableBase.StringArray n0049;
		public ScriptableTableBase.StringArray n0050;
		public ScriptableTableBase.StringArray n0051;
		public ScriptableTableBase.StringArray n0052;
		public ScriptableTableBase.StringArray n0053;
		public ScriptableTableBase.StringArray n0054;
		public ScriptableTableBase.StringArray n0055;
		public ScriptableTableBase.StringArray n0056;
		/// <summary>
		/// n0094 stands alone between n0056 and n0101. Adding a field in any gap also means adding
		/// its getter, because no method here reads the fields generically.
		/// </summary>
		public ScriptableTableBase.StringArray n0094;
		/// <summary>
		/// n0101 through n0106 form a short unbroken run of six columns.
		/// </summary>
		public ScriptableTableBase.StringArray n0101;
		public ScriptableTableBase.StringArray n0102;
		public ScriptableTableBase.StringArray n0103;
		public ScriptableTableBase.StringArray n0104;
		public ScriptableTableBase.StringArray n0105;
		public ScriptableTableBase.StringArray n0106;
		/// <summary>
		/// n0138 to n0160 are scattered numbers with gaps between them, each still a full column
		/// with its own getter.
		/// </summary>
		public ScriptableTableBase.StringArray n0138;
		public ScriptableTableBase.StringArray n0148;
		public ScriptableTableBase.StringArray n0149;
		public ScriptableTableBase.StringArray n0152;
		public ScriptableTableBase.StringArray n0154;
		public ScriptableTableBase.StringArray n0155;
		public ScriptableTableBase.StringArray n0160;
		/// <summary>
		/// n0163 through n0199 run without gaps and end the n columns.
		/// </summary>
		public ScriptableTableBase.StringArray n0163;
		public ScriptableTableBase.StringArray n0164;
		public ScriptableTableBase.StringArray n0165;
		public ScriptableTableBase.StringArray n0166;
		public ScriptableTableBase.StringArray n0167;
		public ScriptableTableBase.StringArray n0168;
		public ScriptableTableBase.StringArray n0169;
		public ScriptableTableBase.StringArray n0170;
		public ScriptableTableBase.StringArray n0171;
		public ScriptableTableBase.StringArray n0172;
		public ScriptableTableBase.StringArray n0173;
		public ScriptableTableBase.StringArray n0174;
		public ScriptableTableBase.StringArray n0175;
		public ScriptableTableBase.StringArray n0176;
		public ScriptableTableBase.StringArray n0177;
		public ScriptableTableBase.StringArray n0178;
		public ScriptableTableBase.StringArray n0179;
		public ScriptableTableBase.StringArray n0180;
		public ScriptableTableBase.StringArray n0181;
		public ScriptableTableBase.StringArray n0182;
		public ScriptableTableBase.StringArray n0183;
		public ScriptableTableBase.StringArray n0184;
		public ScriptableTableBase.StringArray n0185;
		public ScriptableTableBase.StringArray n0186;
		public ScriptableTableBase.StringArray n0187;
		public ScriptableTableBase.StringArray n0188;
		public ScriptableTableBase.StringArray n0189;
		public ScriptableTableBase.StringArray n0190;
		public ScriptableTableBase.StringArray n0191;
		public ScriptableTableBase.StringArray n0192;
		public ScriptableTableBase.StringArray n0193;
		public ScriptableTableBase.StringArray n0194;
		public ScriptableTableBase.StringArray n0195;
		public ScriptableTableBase.StringArray n0196;
		public ScriptableTableBase.StringArray n0197;
		public ScriptableTableBase.StringArray n0198;
		public ScriptableTableBase.StringArray n0199;
		/// <summary>
		/// The p01 to p14 columns follow the n columns and are read the same way, through getP01 to
		/// getP14.
		/// </summary>
		public ScriptableTableBase.StringArray p01;
		public ScriptableTableBase.StringArray p02;
		public ScriptableTableBase.StringArray p03;
		public ScriptableTableBase.StringArray p04;
		public ScriptableTableBase.StringArray p05;
		public ScriptableTableBase.StringArray p06;
		public ScriptableTableBase.StringArray p07;
		public ScriptableTableBase.StringArray p08;
		public ScriptableTableBase.StringArray p09;
		public ScriptableTableBase.StringArray p10;
		public ScriptableTableBase.StringArray p11;
		public ScriptableTableBase.StringArray p12;
		public ScriptableTableBase.StringArray p13;
		public ScriptableTableBase.StringArray p14;
	}
	
	/// <summary>
	/// [SerializeField] makes Unity store this private array in the asset. A row's position in
	/// data_ is the int that keySlot_ maps its hashed id to, so the map matches data_ only while
	/// the rows keep the order they had when OnEnable last ran.
	/// </summary>
	[SerializeField]
	private Data[] data_;

	/// <summary>
	/// Returns the id text of every row in data_ order, so Keys[i] names the row at index i. A new
	/// array is built on each read, and keySlot_ is not used, so Keys works even before OnEnable
	/// has indexed anything.
	/// </summary>
	public override string[] Keys
	{
		get
		{
			// Sized by Count, which is data_.Length, so the loop below fills every slot. data_
			// must be non-null here because Count dereferences it.
			var res = new string[Count];
			// The loop bound data_.Length equals the length res was given, so each index i_ writes
			// exactly one row's id and no slot stays null.
			for( int i_ = 0; i_ < data_.Length; ++i_ )
			{
				// Example: with strBuffer_ "abcdef", an id of offset 2 and len 3 yields "cde". An
				// offset and len that run past the end of strBuffer_ make Substring throw
				// ArgumentOutOfRangeException.
				res[i_] = strBuffer_.Substring(data_[i_].id.offset, data_[i_].id.len);
			}
			return res;
		}
	}

	/// <summary>
	/// Row count taken straight from data_. It can differ from the number of keySlot_ entries,
	/// which is smaller when OnEnable returned early or stopped partway.
	/// </summary>
	public override int Count { get { return data_.Length;} }
	
	/// <summary>
	/// Builds the hash-to-row map that every getter depends on. Unity invokes OnEnable when the
	/// object is loaded or enabled, and each run rebuilds the map from data_.
	/// </summary>
	void OnEnable()
	{
		// An absent or empty data_ leaves keySlot_ as it was and also skips setting hideFlags, so
		// an empty table stays editable and this method builds no map for it.
		if( data_ == null || data_.Length == 0 ) 
			return;
		
		// A fresh dictionary replaces any map from an earlier OnEnable, so entries for rows that
		// are no longer in data_ do not survive into the new map.
		keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		// Each row's position i_ becomes its dictionary value, so keySlot_ maps a hash to an index
		// into data_ as the array stands at this moment.
		for( int i_ = 0; i_ < data_.Length; ++i_ )
		{
			// The key is PMath.CRC32.compute over the id text, with uint.MaxValue as the second
			// argument. A caller must hash the same id text the same way to get a key the getters
			// accept; rows are told apart here only by this hash value.
			var key = PMath.CRC32.compute(strBuffer_.Substring(data_[i_].id.offset, data_[i_].id.len), uint.MaxValue );
			// Dictionary.Add throws ArgumentException when a key is already present. Example: if
			// rows 0, 1 and 2 exist and row 2's id hashes to the same value as row 0's, the throw
			// happens on row 2, keySlot_ keeps rows 0 and 1, and hideFlags is not set.
			keySlot_.Add( key, i_ );
		}


        // HideFlags.NotEditable makes the object read-only in the Unity editor. This line is
        // reached only when data_ is non-empty and every row was added to keySlot_ without a
        // throw.
        hideFlags = HideFlags.NotEditable;	
	}

	/// <summary>
	/// Maps a key back to the id text of the row it points at, or returns null when no row has that
	/// key. idx_ starts at -1 but is read only after TryGetValue succeeds and overwrites it.
	/// </summary>
	public string getId( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ var x = data_[idx_].id; return strBuffer_.Substring(x.offset, x.len); } return null; }
	/// <summary>
	/// Finds the row position in keySlot_, turns every entry of that row's n01 into its substring
	/// of strBuffer_ in entry order, and wraps the resulting string[] in a
	/// ParameterTable.CSharpArray. Example: entries (0,2) and (4,3) over "abcdefgh" give ["ab",
	/// "efg"]. A key with no row returns null, so callers must test for null before reading the
	/// array.
	/// </summary>
	public ParameterTable.IArray<string> getN01( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n01.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// Each call allocates new strings, a new array and a new wrapper, so repeated reads of the
	/// same column return distinct objects. A caller that reads a column often can keep the result,
	/// since no method here changes strBuffer_ or data_.
	/// </summary>
	public ParameterTable.IArray<string> getN02( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n02.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// A row whose n03 column has no entries yields a wrapper around an empty array, not null; a
	/// null result means only that the key itself was not found in keySlot_.
	/// </summary>
	public ParameterTable.IArray<string> getN03( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n03.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// Like the other getters, this depends on keySlot_ having been built by OnEnable from a
	/// non-empty data_ before the first call.
	/// </summary>
	public ParameterTable.IArray<string> getN04( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n04.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN05( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n05.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN06( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n06.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN07( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n07.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN08( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n08.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN09( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n09.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// The key is the full uint hash, not a row position: passing 10 asks for a row whose id hashes
	/// to 10, not for the row at index 10. To go from an index to a key, hash the text from Keys
	/// the way OnEnable does.
	/// </summary>
	public ParameterTable.IArray<string> getN10( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n10.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN11( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n11.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN12( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n12.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN13( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n13.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN14( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n14.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN15( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n15.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN16( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n16.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN17( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n17.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN18( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n18.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN19( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n19.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// The offsets in n20 are positions in the same strBuffer_ that the id and all other columns
	/// use, so entries in different columns can point at the same text and yield equal strings.
	/// </summary>
	public ParameterTable.IArray<string> getN20( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n20.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN21( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n21.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN22( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n22.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN23( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n23.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN24( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n24.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN25( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n25.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN26( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n26.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN27( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n27.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN28( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n28.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN29( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n29.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// ToArray forces the Select at once, so the strings are cut from strBuffer_ during this call
	/// rather than later when the caller reads the returned array.
	/// </summary>
	public ParameterTable.IArray<string> getN30( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n30.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN31( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n31.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN32( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n32.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN33( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n33.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN34( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n34.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN35( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n35.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN36( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n36.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN37( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n37.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN38( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n38.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN39( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n39.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// An entry whose len is 0 yields an empty string at its position instead of being skipped, so
	/// the returned array always has as many elements as the row's n40 has entries.
	/// </summary>
	public ParameterTable.IArray<string> getN40( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n40.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN41( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n41.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN42( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n42.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN43( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n43.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN44( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n44.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN45( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n45.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN46( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n46.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN47( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n47.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN48( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n48.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN49( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n49.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// The Data struct and data_ are both private, so this getter is the only way outside code can
	/// read the n50 column.
	/// </summary>
	public ParameterTable.IArray<string> getN50( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n50.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN51( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n51.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN52( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n52.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN53( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n53.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN54( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n54.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN55( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n55.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN56( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n56.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN57( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n57.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN58( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n58.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN59( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n59.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// The idx_ that TryGetValue returns is used directly as an index into data_; it points at the
	/// intended row only while data_ has the same rows in the same order as when OnEnable ran.
	/// </summary>
	public ParameterTable.IArray<string> getN60( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n60.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN61( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n61.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN62( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n62.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN63( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n63.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN64( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n64.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN65( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n65.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN66( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n66.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN67( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n67.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN68 is the last getter of the two-digit n series; the next getter reads n0007, which
	/// despite sharing digits with n07 is a separate column with its own entries.
	/// </summary>
	public ParameterTable.IArray<string> getN68( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n68.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// Reads n0007, not n07: getN07 and getN0007 return different columns even for the same key.
	/// </summary>
	public ParameterTable.IArray<string> getN0007( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0007.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0008( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0008.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0009( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0009.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0010( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0010.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0011( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0011.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0012( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0012.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0013( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0013.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0014( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0014.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0015( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0015.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0016( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0016.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// For a key absent from keySlot_ this returns null without touching data_ or strBuffer_, so a
	/// missing key can never make Substring throw here.
	/// </summary>
	public ParameterTable.IArray<string> getN0017( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0017.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0018( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0018.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0019( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0019.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0020( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0020.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0021( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0021.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0022( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0022.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0023( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0023.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0024( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0024.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0025( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0025.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0026( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0026.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0027( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0027.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0028( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0028.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0029( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0029.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0030( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0030.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0031( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0031.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0032( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0032.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0033( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0033.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0034( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0034.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0035( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0035.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0036( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0036.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0037( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0037.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0038( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0038.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0039( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0039.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0040( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0040.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0041( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0041.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0042( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0042.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0043( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0043.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0044( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0044.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0045( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0045.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0046( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0046.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0047( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0047.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0048( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0048.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0049( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0049.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0050( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0050.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0051( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0051.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0052( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0052.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0053( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0053.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0054( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0054.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0055( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0055.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0056 ends the run that began at getN0007; after it, four-digit getters exist only for
	/// the numbers that have fields in Data.
	/// </summary>
	public ParameterTable.IArray<string> getN0056( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0056.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0094 has no neighbors in its numbering: there is no getN0057 through getN0093 and no
	/// getN0095 through getN0100.
	/// </summary>
	public ParameterTable.IArray<string> getN0094( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0094.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0101 to getN0106 read the six consecutive columns n0101 to n0106.
	/// </summary>
	public ParameterTable.IArray<string> getN0101( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0101.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0102( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0102.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0103( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0103.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0104( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0104.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0105( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0105.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0106( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0106.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0138, getN0148, getN0149, getN0152, getN0154, getN0155 and getN0160 cover the scattered
	/// numbers between the n0106 and n0163 columns.
	/// </summary>
	public ParameterTable.IArray<string> getN0138( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0138.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0148( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0148.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0149( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0149.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0152( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0152.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0154( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0154.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0155( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0155.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0160( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0160.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0163 starts the last unbroken run of n getters, which ends at getN0199.
	/// </summary>
	public ParameterTable.IArray<string> getN0163( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0163.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0164( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0164.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0165( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0165.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0166( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0166.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0167( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0167.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0168( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0168.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0169( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0169.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0170( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0170.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0171( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0171.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0172( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0172.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0173( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0173.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0174( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0174.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0175( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0175.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0176( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0176.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0177( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0177.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0178( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0178.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0179( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0179.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0180( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0180.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0181( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0181.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0182( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0182.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0183( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0183.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0184( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0184.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0185( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0185.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0186( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0186.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0187( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0187.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0188( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0188.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0189( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0189.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0190( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0190.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0191( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0191.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0192( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0192.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0193( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0193.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0194( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0194.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0195( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0195.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0196( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0196.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0197( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0197.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getN0198( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0198.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getN0199 is the final getter of the n columns.
	/// </summary>
	public ParameterTable.IArray<string> getN0199( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].n0199.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getP01 to getP14 read the p columns exactly as the n getters read theirs, and a given key
	/// selects the same row for both, since every getter goes through the one keySlot_ map.
	/// </summary>
	public ParameterTable.IArray<string> getP01( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p01.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP02( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p02.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP03( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p03.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP04( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p04.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP05( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p05.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP06( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p06.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP07( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p07.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP08( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p08.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP09( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p09.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP10( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p10.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP11( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p11.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP12( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p12.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	public ParameterTable.IArray<string> getP13( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p13.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }
	/// <summary>
	/// getP14 reads the last field of Data. A column added after p14 needs both a struct field and
	/// a getter like this one, and its values appear only once the asset's serialized data fills
	/// that field.
	/// </summary>
	public ParameterTable.IArray<string> getP14( uint key ) { var idx_ = -1; if( keySlot_.TryGetValue(key, out idx_) ){ return (new ParameterTable.CSharpArray<string>(data_[idx_].p14.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray())) ; } return null; }

}
