/*
 * Scans a character stream into tokens using table-driven longest-match scanning. Run-length
 * packed tables are unpacked once into static arrays: a character-class map, per-state row
 * offsets, a transition table, action numbers and attribute bits. yylex reads characters through a
 * growable buffer refilled from the reader and walks transitions from the start state chosen by
 * the current lexical state. It then runs the action of the last accepting state, which returns a
 * Yytoken, switches lexical state, builds a string in yylval, or records a warning and keeps
 * scanning. Yytoken holds the token numbers and converts implicitly to and from int.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

class BCLexer {
	/// <summary>
	/// Returned as zzInput when the reader is exhausted; the default branch of yylex tests for it.
	/// </summary>
	public const int YYEOF = -1;
	private const int ZZ_BUFFERSIZE = 16384;
	/// <summary>
	/// Static readonly and true, so every action body and the inner scan loop in yylex that test it
	/// always run.
	/// </summary>
	public static readonly bool ZZ_SPURIOUS_WARNINGS_SUCK = true;
	
	/// <summary>
	/// The lexical states double as start states: yylex copies zzLexicalState straight into
	/// zzState, so each value indexes ZZ_ROWMAP as the first row of its sub-automaton.
	/// </summary>
	public const int MESSAGE = 2;
	public const int STRING = 3;
	public const int COMMENT = 1;
	public const int YYINITIAL = 0;

	/// <summary>
	/// Pairs of (run length, character class), expanded by zzUnpackCMap into one class per UTF-16
	/// code unit.
	/// </summary>
	private static readonly ushort[] ZZ_CMAP_PACKED = {
		9, 9, 1, 3, 1, 2, 2, 9, 1, 1, 18, 9, 1, 3, 1, 16,
		1, 37, 2, 0, 1, 36, 1, 14, 1, 0, 6, 36, 1, 7, 1, 12,
		1, 5, 9, 6, 1, 35, 1, 9, 1, 18, 1, 15, 1, 17, 2, 0,
		26, 4, 1, 10, 1, 0, 1, 11, 1, 9, 1, 4, 1, 9, 1, 34,
		1, 4, 1, 32, 1, 33, 1, 20, 1, 8, 1, 23, 1, 4, 1, 19,
		1, 26, 1, 4, 1, 21, 1, 28, 1, 31, 1, 24, 1, 29, 1, 4,
		1, 30, 1, 22, 1, 25, 1, 27, 5, 4, 1, 38, 1, 13, 1, 39,
		2, 9, 37, 0, 1, 0, 8088, 0, 1, 9, 4033, 0, 1, 0, 53088, 0,
		63, 9, 96, 0, 0};

	/// <summary>
	/// Static readonly fields initialize in textual order, so each packed array must stay declared
	/// above the field that unpacks it, or the unpack call would see null.
	/// </summary>
	private static readonly char[] ZZ_CMAP = zzUnpackCMap(ZZ_CMAP_PACKED);

	/// <summary>
	/// Pairs of (run length, action number) for each of the 97 automaton states; zero means the
	/// state has no action.
	/// </summary>
	private static readonly ushort[] ZZ_ACTION_PACKED_0 = {
		2, 0, 1, 1, 1, 0, 2, 2, 1, 3, 1, 4, 1, 5, 2, 6, 
		1, 7, 1, 5, 5, 7, 1, 2, 2, 7, 6, 5, 1, 8, 1, 9, 
		1, 10, 2, 11, 1, 12, 1, 1, 1, 13, 1, 14, 2, 13, 1, 15, 
		2, 16, 1, 17, 1, 18, 1, 19, 2, 5, 2, 0, 1, 20, 1, 21, 
		1, 22, 1, 23, 1, 24, 1, 25, 1, 26, 1, 27, 7, 5, 3, 0, 
		1, 28, 2, 5, 1, 0, 1, 29, 3, 5, 1, 30, 4, 5, 1, 0, 
		1, 31, 1, 32, 2, 5, 1, 33, 1, 34, 1, 35, 1, 36, 2, 5, 
		1, 37, 3, 5, 1, 38, 1, 39, 1, 40, 0
	};

	private static readonly int[] ZZ_ACTION = zzUnpackAction();

	/// <summary>
	/// Pairs of (high 16 bits, low 16 bits) giving each state's starting offset into ZZ_TRANS.
	/// </summary>
	private static readonly ushort[] ZZ_ROWMAP_PACKED_0 = {
		0, 0, 0, 40, 0, 80, 0, 120, 0, 160, 0, 200, 0, 160, 0, 240, 
		0, 280, 0, 320, 0, 360, 0, 160, 0, 400, 0, 440, 0, 480, 0, 520, 
		0, 560, 0, 600, 0, 640, 0, 680, 0, 720, 0, 760, 0, 800, 0, 840, 
		0, 880, 0, 920, 0, 960, 0, 160, 0, 160, 0, 160, 0, 160, 0, 1000, 
		0, 160, 0, 1040, 0, 1080, 0, 1120, 0, 160, 0, 1160, 0, 160, 0, 160, 
		0, 1200, 0, 160, 0, 160, 0, 1240, 0, 1280, 0, 1320, 0, 440, 0, 1360, 
		0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 280, 
		0, 1400, 0, 1440, 0, 1480, 0, 1520, 0, 1560, 0, 1600, 0, 1640, 0, 1080, 
		0, 1160, 0, 1680, 0, 160, 0, 1720, 0, 1760, 0, 1800, 0, 160, 0, 1840, 
		0, 1880, 0, 1920, 0, 280, 0, 1960, 0, 2000, 0, 2040, 0, 2080, 0, 2120, 
		0, 160, 0, 280, 0, 2160, 0, 2200, 0, 280, 0, 280, 0, 280, 0, 280, 
		0, 2240, 0, 2280, 0, 280, 0, 2320, 0, 2360, 0, 2400, 0, 280, 0, 280, 
		0, 280, 0
	};

	private static readonly int[] ZZ_ROWMAP = zzUnpackRowMap();

	/// <summary>
	/// Pairs of (run length, target state + 1); unpacking subtracts one so a stored 0 becomes -1,
	/// meaning no transition.
	/// </summary>
	private static readonly ushort[] ZZ_TRANS_PACKED_0 = {
		1, 5, 1, 6, 1, 7, 1, 8, 1, 9, 1, 10, 1, 11, 1, 12, 
		1, 13, 1, 5, 1, 14, 1, 12, 1, 15, 1, 16, 1, 17, 1, 18, 
		1, 19, 1, 20, 1, 21, 1, 22, 1, 23, 2, 9, 1, 24, 1, 9, 
		1, 25, 1, 26, 3, 9, 1, 27, 4, 9, 1, 28, 1, 12, 1, 29, 
		1, 30, 1, 5, 1, 31, 1, 32, 1, 33, 37, 31, 1, 34, 1, 35, 
		1, 34, 1, 36, 5, 34, 1, 37, 1, 38, 1, 37, 1, 34, 1, 37, 
		21, 34, 1, 37, 1, 34, 2, 37, 1, 39, 1, 40, 1, 41, 1, 42, 
		34, 40, 1, 43, 2, 40, 42, 0, 1, 7, 40, 0, 1, 8, 40, 0, 
		3, 9, 1, 0, 1, 9, 10, 0, 16, 9, 12, 0, 1, 44, 37, 0, 
		2, 11, 1, 44, 36, 0, 3, 9, 1, 0, 1, 9, 10, 0, 8, 9, 
		1, 45, 6, 9, 1, 46, 8, 0, 1, 47, 1, 48, 3, 0, 1, 48, 
		10, 0, 16, 48, 17, 0, 1, 49, 40, 0, 1, 50, 40, 0, 1, 51, 
		40, 0, 1, 52, 39, 0, 1, 53, 39, 0, 1, 54, 39, 0, 1, 55, 
		28, 0, 3, 9, 1, 0, 1, 56, 10, 0, 9, 9, 1, 57, 6, 9, 
		9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 2, 9, 1, 58, 9, 9, 
		1, 59, 3, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 5, 9, 
		1, 60, 10, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 11, 9, 
		1, 61, 4, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 8, 9, 
		1, 62, 7, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 1, 9, 
		1, 63, 14, 9, 7, 0, 1, 33, 37, 0, 1, 34, 1, 64, 7, 34, 
		3, 0, 1, 34, 1, 0, 21, 34, 1, 0, 1, 34, 5, 0, 1, 34, 
		37, 0, 1, 34, 1, 64, 1, 34, 1, 36, 5, 34, 3, 0, 1, 34, 
		1, 0, 21, 34, 1, 0, 1, 34, 6, 0, 1, 65, 1, 66, 3, 0, 
		1, 66, 10, 0, 16, 66, 7, 0, 1, 42, 42, 0, 2, 44, 1, 0, 
		1, 67, 35, 0, 3, 9, 1, 0, 1, 9, 10, 0, 12, 9, 1, 68, 
		3, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 2, 9, 1, 69, 
		13, 9, 8, 0, 1, 70, 3, 48, 1, 0, 1, 48, 2, 0, 1, 71, 
		7, 0, 16, 48, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 10, 9, 
		1, 72, 5, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 1, 73, 
		2, 9, 1, 74, 12, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		14, 9, 1, 75, 1, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		6, 9, 1, 76, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		8, 9, 1, 77, 7, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		9, 9, 1, 78, 6, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		6, 9, 1, 79, 9, 9, 8, 0, 1, 80, 3, 66, 1, 0, 1, 66, 
		2, 0, 1, 81, 7, 0, 16, 66, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 13, 9, 1, 82, 2, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 3, 9, 1, 83, 12, 9, 8, 0, 1, 70, 1, 48, 3, 0, 
		1, 48, 2, 0, 1, 71, 7, 0, 16, 48, 9, 0, 3, 9, 1, 0, 
		1, 9, 10, 0, 5, 9, 1, 84, 10, 9, 9, 0, 3, 9, 1, 0, 
		1, 85, 10, 0, 16, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		1, 9, 1, 86, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		5, 9, 1, 87, 10, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		1, 9, 1, 88, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		10, 9, 1, 89, 5, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		8, 9, 1, 90, 7, 9, 8, 0, 1, 80, 1, 66, 3, 0, 1, 66, 
		2, 0, 1, 81, 7, 0, 16, 66, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 1, 9, 1, 91, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 11, 9, 1, 92, 4, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 6, 9, 1, 93, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 11, 9, 1, 94, 4, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 6, 9, 1, 95, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 5, 9, 1, 96, 10, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		10, 0, 12, 9, 1, 97, 3, 9, 5, 0, 0
	};

	private static readonly int[] ZZ_TRANS = zzUnpackTrans();

	private const int ZZ_UNKNOWN_ERROR = 0;
	private const int ZZ_NO_MATCH = 1;
	private const int ZZ_PUSHBACK_2BIG = 2;

	/// <summary>
	/// Indexed by the ZZ_ error constants above; zzScanError falls back to entry 0 for any other
	/// code.
	/// </summary>
	private static readonly string[] ZZ_ERROR_MSG = {
		"Unkown internal scanner error", 
		"Error: could not match input", 
		"Error: pushback value was too large"
	};

	/// <summary>
	/// Pairs of (run length, attribute bits) per state: bit 1 marks an accepting state and bit 8
	/// tells yylex it can stop reading at once.
	/// </summary>
	private static readonly ushort[] ZZ_ATTRIBUTE_PACKED_0 = {
		2, 0, 1, 1, 1, 0, 1, 9, 1, 1, 1, 9, 4, 1, 1, 9, 
		15, 1, 4, 9, 1, 1, 1, 9, 3, 1, 1, 9, 1, 1, 2, 9, 
		1, 1, 2, 9, 3, 1, 2, 0, 7, 9, 8, 1, 3, 0, 1, 9, 
		2, 1, 1, 0, 1, 9, 8, 1, 1, 0, 1, 9, 16, 1, 0
	};

	private static readonly int[] ZZ_ATTRIBUTE = zzUnpackAttribute();

	private System.IO.TextReader zzReader; 
	private int zzState; 
	private int zzLexicalState = YYINITIAL;  
	private char[] zzBuffer = new char[ZZ_BUFFERSIZE]; 
	/// <summary>
	/// zzStartRead is where the current token begins, zzMarkedPos where the last accepted match
	/// ends, zzCurrentPos how far the scan has read, and zzEndRead how far the buffer holds valid
	/// data.
	/// </summary>
	private int zzMarkedPos;  
	private int zzPushbackPos; 
	private int zzCurrentPos;
	private int zzStartRead; 
	private int zzEndRead; 
	private int yyline; 
	private int yychar; 
	private int yycolumn;
	private bool zzAtBOL = true; 
	private bool zzAtEOF;  
	private bool zzEOFDone; 
	/// <summary>
	/// Current line number, starting at 1 and advanced by the newline and string-body actions in
	/// yylex.
	/// </summary>
	private int line = 1;

	internal BCLexer(System.IO.TextReader @in)  {
		this.zzReader = @in;
	}

	/// <summary>
	/// Wraps the stream in a StreamReader with its default encoding.
	/// </summary>
	internal BCLexer(System.IO.Stream @in) : this(new System.IO.StreamReader(@in)) {
	}

	private static int[] zzUnpackAction() {
		int[] result = new int[97];
		int offset = 0;
		offset = zzUnpackAction(ZZ_ACTION_PACKED_0, offset, result);
		return result;
	}

	/// <summary>
	/// Expands (count, value) pairs into result starting at offset and returns the next free index;
	/// a pair (3, 7) writes 7 three times. The do-while writes at least once, so a count of 0 acts
	/// as 1.
	/// </summary>
	private static int zzUnpackAction(ushort[] packed, int offset, int[] result) {
		int i = 0;  
		int j = offset;  
		int l = packed.Length;
		while (i + 1 < l) {
			int count = packed[i++];
			int value = packed[i++];
			do result[j++] = value; while (--count > 0);
		}
		return j;
	}

	private static int[] zzUnpackRowMap() {
		int[] result = new int[97];
		int offset = 0;
		offset = zzUnpackRowMap(ZZ_ROWMAP_PACKED_0, offset, result);
		return result;
	}

	/// <summary>
	/// Joins each pair into one int: a pair (1, 5) gives (1 &lt;&lt; 16) | 5 = 65541.
	/// </summary>
	private static int zzUnpackRowMap(ushort[] packed, int offset, int[] result) {		
		int i = 0;  
		int j = offset;  
		int l = packed.Length;
		while (i + 1 < l) {
			int high = packed[i++] << 16;
			result[j++] = high | packed[i++];
		}
		return j;
	}

	private static int[] zzUnpackTrans() {
		int[] result = new int[2440];
		int offset = 0;
		offset = zzUnpackTrans(ZZ_TRANS_PACKED_0, offset, result);
		return result;
	}

	/// <summary>
	/// Same run-length expansion as the action table, but each value is decremented, so a pair (2,
	/// 0) writes -1, -1.
	/// </summary>
	private static int zzUnpackTrans(ushort[] packed, int offset, int[] result) {
		int i = 0;  
		int j = offset;  
		int l = packed.Length;
		while (i + 1 < l) {
			int count = packed[i++];
			int value = packed[i++];
			value--;
			do result[j++] = value; while (--count > 0);
		}
		return j;
	}

	private static int[] zzUnpackAttribute() {
		int[] result = new int[97];
		int offset = 0;
		offset = zzUnpackAttribute(ZZ_ATTRIBUTE_PACKED_0, offset, result);
		return result;
	}

	private static int zzUnpackAttribute(ushort[] packed, int offset, int[] result) {
		int i = 0;  
		int j = offset;  
		int l = packed.Length;
		while (i + 1 < l) {
  			int count = packed[i++];
  			int value = packed[i++];
			do result[j++] = value; while (--count > 0);
		}
		return j;
	}

	public int Line {
		get {
			return this.line;
		}
	}

	public bool IsEnd() {
		return this.zzAtEOF;
	}

	/// <summary>
	/// 行内の現在位置を返す
	/// </summary>
	public int CurPosInLine {
		get {
			// Buffer index of the last match end minus the index where the current line began, as
			// recorded by the newline action.
			return this.zzMarkedPos - this.curLineCharNum_;
		}
	}
	/// <summary>
	/// Set to zzMarkedPos each time a newline token is returned.
	/// </summary>
	public int curLineCharNum_ = 0;

	/// <summary>
	/// 警告メッセージリストを返す。
	/// </summary>
	public List<string> WarningMsgList {
		get {
			return this.warningMsgList_;
		}
	}
	private List<string> warningMsgList_ = null;

	public BCParser Token { set; get; }

	public object yylval {
		// Forwards to the parser's value slot, so Token must be assigned before yylex reaches any
		// action that reads or sets yylval, or a NullReferenceException follows.
		get { return this.Token.Yylval; }
		set { this.Token.Yylval = value; }
	}

	public bool IsError { get; private set; }

	public bool IsWarning {
		get {
			// True once print has stored at least one message, since the list is created lazily on
			// the first call.
			return !(warningMsgList_ == null);
		}
	}

	public void print(string msg) {
		// Creates the list on first use, which is what IsWarning detects.
		if (warningMsgList_ == null) {
			warningMsgList_ = new List<string>();
		}
		warningMsgList_.Add(msg);
	}

	private int getLineCount(string msg) {
		// Counts '\n' by the length lost when removing them: "a\nb\n" has length 4, 2 without
		// newlines, so 2 lines.
		return msg.Length - msg.Replace("\n", string.Empty).Length;
	}

	private static char[] zzUnpackCMap(ushort[] packed) {
		char[] map = new char[0x10000];
		int i = 0;  
		int j = 0;  
		// Reads exactly 132 packed values (66 pairs); the runs must not total more than 65536 or
		// the write overruns map.
		while (i < 132) {
			int count = packed[i++];
			char value = (char)packed[i++];
			do map[j++] = value; while (--count > 0);
		}
		return map;
	}

	private bool zzRefill() {

		// Slides the unfinished token to the buffer start and shifts every position by the same
		// amount, keeping the token's characters contiguous. With zzStartRead 16000 and zzEndRead
		// 16384, 384 chars move to index 0 and up to 16000 new ones can be read.
		if (zzStartRead > 0) {
			System.Array.Copy(zzBuffer, zzStartRead, zzBuffer, 0, zzEndRead - zzStartRead);
			zzEndRead -= zzStartRead;
			zzCurrentPos -= zzStartRead;
			zzMarkedPos -= zzStartRead;
			zzPushbackPos -= zzStartRead;
			zzStartRead = 0;
		}

		// Reached only when one token fills the whole buffer; the capacity doubles, e.g. 16384 to
		// 32768.
		if (zzCurrentPos >= zzBuffer.Length)  {
			char[] newBuffer = new char[zzCurrentPos*2];
			System.Array.Copy(zzBuffer, 0, newBuffer, 0, zzBuffer.Length);
			zzBuffer = newBuffer;
		}

		int numRead = zzReader.Read(zzBuffer, zzEndRead, zzBuffer.Length-zzEndRead);

		// Returns true for end of input, when Read yields nothing; TextReader.Read returns 0 at
		// end of stream.
		if (numRead > 0) {
			zzEndRead+= numRead;
			return false;
		}
		return true;
	}
	
	public void yyclose() {
		zzAtEOF = true;           
		// Empties the buffered range so no further characters are scanned.
		zzEndRead = zzStartRead;  

		if (zzReader != null)
			zzReader.Close();
	}

	/// <summary>
	/// Rewinds buffer positions and lexical state for a new reader; line, curLineCharNum_ and the
	/// warning list are left unchanged.
	/// </summary>
	public void yyreset(System.IO.TextReader reader) {
		zzReader = reader;
		zzAtBOL  = true;
		zzAtEOF  = false;
		zzEndRead = zzStartRead = 0;
		zzCurrentPos = zzMarkedPos = zzPushbackPos = 0;
		yyline = yychar = yycolumn = 0;
		zzLexicalState = YYINITIAL;
	}	

	public int yystate() {
		return zzLexicalState;
	}

	public void yybegin(int newState) {
		zzLexicalState = newState;
	}

	public string yytext() {
		return new string( zzBuffer, zzStartRead, zzMarkedPos-zzStartRead );
	}

	public char yycharat(int pos) {
		return zzBuffer[zzStartRead+pos];
	}

	public int yylength() {
		return zzMarkedPos-zzStartRead;
	}

	private void zzScanError(int errorCode) {
		string message;
		try {
			message = ZZ_ERROR_MSG[errorCode];
		} catch (System.IndexOutOfRangeException) {
			message = ZZ_ERROR_MSG[ZZ_UNKNOWN_ERROR];
		}
		// Always throws, so callers never continue after a scanner error.
		throw new System.Exception(message);
	} 
	
	public void yypushback(int number) {
		// Cannot push back more than the current match; moving zzMarkedPos back makes the next
		// yylex start on those characters again.
		if ( number > yylength() )
			zzScanError(ZZ_PUSHBACK_2BIG);

		zzMarkedPos -= number;
	}

	private void zzDoEOF() {
		if (!zzEOFDone) {
			zzEOFDone = true;
		}
	}


	/// <summary>
	/// Performs longest-match scanning: it keeps reading while transitions exist, remembers the
	/// last accepting state and its end, then rewinds to that end and runs its action. Actions that
	/// return end the call; the others break out of the switch and the outer loop scans the next
	/// token.
	/// </summary>
	public Yytoken yylex() {
		int zzInput = 0;
		int zzAction;

		int zzCurrentPosL;
		int zzMarkedPosL;
		// Fields are cached in locals for the scan; after any refill they are reloaded because the
		// buffer may be replaced and positions shifted.
		int zzEndReadL = zzEndRead;
		char[] zzBufferL = zzBuffer;
		char[] zzCMapL = ZZ_CMAP;

		int[] zzTransL = ZZ_TRANS;
		int[] zzRowMapL = ZZ_ROWMAP;
		int[] zzAttrL = ZZ_ATTRIBUTE;

		while (true) {
			zzMarkedPosL = zzMarkedPos;

			// Adds the length of the previous token before zzStartRead moves to the new start.
			yychar+= zzMarkedPosL-zzStartRead;

			zzAction = -1;

			zzCurrentPosL = zzCurrentPos = zzStartRead = zzMarkedPosL;
  
			zzState = zzLexicalState;


			while (ZZ_SPURIOUS_WARNINGS_SUCK) {
				if (zzCurrentPosL < zzEndReadL) {
					zzInput = zzBufferL[zzCurrentPosL++];
				} else if (zzAtEOF) {
					zzInput = YYEOF;
					break;
				} else {
					// Positions are written back to the fields first because zzRefill shifts them
					// during compaction.
					zzCurrentPos  = zzCurrentPosL;
					zzMarkedPos   = zzMarkedPosL;
					bool eof = zzRefill();
					zzCurrentPosL = zzCurrentPos;
					zzMarkedPosL  = zzMarkedPos;
					zzBufferL     = zzBuffer;
					zzEndReadL    = zzEndRead;
					if (eof) { 
						zzInput = YYEOF;
						break;
					} else {
						zzInput = zzBufferL[zzCurrentPosL++];
					}
				}
				// Row offset of the current state plus the character's class gives the next state,
				// or -1 when the automaton cannot go on.
				int zzNext = zzTransL[zzRowMapL[zzState] + zzCMapL[zzInput]];
				if (zzNext == -1) break;
				zzState = zzNext;

				int zzAttributes = zzAttrL[zzState];
				if ( (zzAttributes & 1) == 1 ) {
					zzAction = zzState;
					// Records this accepting state so input read past it is given back if a longer
					// match fails.
					zzMarkedPosL = zzCurrentPosL;
					if ( (zzAttributes & 8) == 8 ) break;
				}
			}

			// Any characters read beyond the last accepted match are left unconsumed for the next
			// scan.
			zzMarkedPos = zzMarkedPosL;

			// A negative zzAction means nothing matched and goes to default; otherwise the state's
			// action number selects the branch.
			switch (zzAction < 0 ? zzAction : ZZ_ACTION[zzAction]) {
				case 29: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{
						yylval = (object)yytext();
						return Yytoken.NAME;
					}
					break;
				case 32: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.BOOL_TRUE;
					}
					break;
				case 11: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ 
					}
					break;
				case 36: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (object)yytext();
						return Yytoken.STRING;
					}
					break;
				case 10: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yybegin(MESSAGE);
					}
					break;
				case 37: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (object)yytext();
						return Yytoken.STRING;
					}
					break;
				case 18: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yybegin(YYINITIAL);
						return Yytoken.NL;
					}
					break;
				case 28: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ char[] charArray = new char[] { 'f' };
						// Strips every trailing 'f' and appends "0": "1.5f" becomes "1.50".
						string value = yytext().TrimEnd(charArray);
						yylval = (object)(value + "0");
						return Yytoken.FLOAT;
					}
					break;
				case 35: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.LINE_STATIC;
					}
					break;
				case 22: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.TYPE;
					}
					break;
				case 34: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.DIR_OPERATOR;
					}
					break;
				case 25: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.IF;
					}
					break;
				case 12: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yybegin(YYINITIAL); yypushback(1);
					}
					break;
				case 26: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.ELSE;
					}
					break;
				case 33: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.ELSE_IF_OPERATOR;
					}
					break;
				case 24: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.TO;
					}
					break;
				case 17: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ this.print("line: " + line.ToString() + " :　文字列の途中での改行はできません。:" + yytext());
					}
					break;
				case 40: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.SIDE_OPERATOR;
					}
					break;
				case 16: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (string)yylval + yytext();
					}
					break;
				case 23: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.FOR;
					}
					break;
				case 20: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yybegin(COMMENT);
					}
					break;
				case 2: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ String str = yytext();
						// A lone full-width space is replaced by a readable label so the warning
						// shows something visible.
						if (str == "　") {
							str = "（全角スペース）";
						}
						this.print("line: "+line.ToString()+" : 識別子として認識できません。:"+str);
					}
					break;
				case 6: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (object)yytext(); return Yytoken.INTEGER;
					}
					break;
				case 5: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (object)yytext(); return Yytoken.NAME;
					}
					break;
				case 15: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yybegin(YYINITIAL);
						return Yytoken.QUATATION;
					}
					break;
				case 13: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ print("line: "+line.ToString()+" : 使用できない文字です。:"+yytext());
					}
					break;
				case 3: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ line++;
          					// Marks where the new line starts in the buffer so CurPosInLine can
          					// measure from it.
          					this.curLineCharNum_ = zzMarkedPos; 
						return Yytoken.ASMD_LINE;
					}
					break;
				case 14: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ 
					}
					break;
				case 1: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ string str = yytext();
						// Advances the line count by the newlines inside the matched text before
						// they are kept.
						this.line += this.getLineCount(str);
						str = str.Replace("\r", string.Empty);
						str = str.Replace("\t", "    ");	// タブ文字は強制的　半角スペース４つに置換する
						yylval = (string)yylval + str;
					}
					break;
				case 38: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.SWITCH;
					}
					break;
				case 7: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return (Yytoken)yytext()[0];
					}
					break;
				case 27: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.WHILE_NEQ;
					}
					break;
				case 21: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.IF_NEQ;
					}
					break;
				case 39: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.IMPORT;
					}
					break;
				case 9: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = string.Empty; yybegin(STRING);
					}
					break;
				case 30: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.BOOL_FALSE;
					}
					break;
				case 8: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ return Yytoken.COLON;
					}
					break;
				case 4: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{
					}
					break;
				case 19: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ yylval = (object)yytext(); return Yytoken.DECIMAL;
					}
					break;
				case 31: 
					if (ZZ_SPURIOUS_WARNINGS_SUCK)
					{ string str = yytext();
						this.line += this.getLineCount(str);
						str = str.Replace("\r", string.Empty);
						str = str.Replace("\t", " ");
						// Runs of whitespace become single commas and commas beside brackets are
						// dropped: "[ a  b ]" becomes "[,a,b,]" and then "[a,b]".
						yylval = (string)yylval + new Regex("[\\s]+").Replace(str, ",").Replace("[,", "[").Replace(",]", "]");
					}
					break;
				default:
					// End of input with nothing consumed: the initial state returns Yytoken.EOF
					// and any other lexical state returns null, which must be checked before
					// converting to int. Unmatched input otherwise throws.
					if (zzInput == YYEOF && zzStartRead == zzCurrentPos) {
						zzAtEOF = true;
						zzDoEOF();
						switch (zzLexicalState) {
						case YYINITIAL: 
						{
							if (ZZ_SPURIOUS_WARNINGS_SUCK)
							return (Yytoken) Yytoken.EOF;
						}
						break;
						default:
						return null;
						}
					} 
					else {
						zzScanError(ZZ_NO_MATCH);
					}
						break;
			}
		}
	}
}

/// <summary>
/// Token numbers below 256 are single character codes returned by the scanner; named tokens use 257
/// and above, plus EOF as 0 and ASMD_LINE as 10.
/// </summary>
class Yytoken {
	public const int EOF = 0;
	public const int ASMD_LINE = 10;
	public const int DECIMAL = 257;
	public const int FLOAT = 258;
	public const int INTEGER = 259;
	public const int STRING = 260;
	public const int NL = 261;
	public const int NAME = 262;
	public const int QUATATION = 263;
	public const int SWITCH = 264;
	public const int IF_NEQ = 265;
	public const int TYPE = 266;
	public const int FOR = 267;
	public const int TO = 268;
	public const int IF = 269;
	public const int ELSE = 270;
	public const int SIDE_OPERATOR = 272;
	public const int LINE_STATIC = 273;
	public const int IMPORT = 274;
	public const int WHILE_NEQ = 275;
	public const int DIR_OPERATOR = 276;
	public const int ELSE_IF_OPERATOR = 277;
	public const int BOOL_TRUE = 278;
	public const int BOOL_FALSE = 279;
	public const int COLON = 280;

	public int Token { get; private set; }

	public Yytoken() {
	}

	public Yytoken(int t) {
		this.Token = t;
	}

	/// <summary>
	/// Lets actions return int constants directly as Yytoken.
	/// </summary>
	public static implicit operator Yytoken(int t) {
		return new Yytoken(t);
	}

	/// <summary>
	/// Dereferences y, so converting a null Yytoken throws.
	/// </summary>
	public static implicit operator int(Yytoken y) {
		return y.Token;
	}
}
