/*
 * Splits text read from a TextReader into integer token codes by table-driven longest-match
 * scanning. Run-length-packed static tables are expanded once into a character-class map, a row
 * map, a transition table and per-state attributes. yylex walks these tables over a growable char
 * buffer, which zzRefill slides and refills from the reader. Each call scans until an action
 * returns a token, and stores any token value through the Token parser's Yylval. Actions switch
 * among four lexical states to handle comments, messages and strings, and a static line counter
 * shared by all instances tracks newlines for diagnostics.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Script
{
	class Lexer
	{
		/// <summary>
		/// Sentinel fed to the scan loop in place of a character once input is exhausted.
		/// </summary>
		public const int YYEOF = -1; 

		/// <summary>
		/// Starting size of zzBuffer; zzRefill doubles the buffer when a single match outgrows it.
		/// </summary>
		private const int ZZ_BUFFERSIZE = 16384;
		/// <summary>
		/// Always true, so the inner scan loop in yylex only ends through its explicit breaks, and
		/// every action body guarded by it always runs.
		/// </summary>
		public static readonly bool ZZ_SPURIOUS_WARNINGS_SUCK = true;
		public const int STRING = 3;
		public const int MESSAGE = 2;
		/// <summary>
		/// yylex uses the lexical state number directly as the starting DFA state, so these four
		/// values double as start rows in ZZ_ROWMAP.
		/// </summary>
		public const int YYINITIAL = 0;
		public const int COMMENT = 1;
		private static readonly ushort[] ZZ_CMAP_PACKED = new ushort[] { 
		    9, 9, 1, 3, 1, 2, 2, 9, 1, 1, 18, 9, 1, 3, 1, 16, 1, 37, 2, 0, 1, 36, 1, 14, 1, 0, 6, 36, 
		    1, 7, 1, 12, 1, 5, 9, 6, 1, 35, 1, 9, 1, 18, 1, 15, 1, 17, 2, 0, 26, 4, 1, 10, 1, 0, 
		    1, 11, 1, 9, 1, 4, 1, 9, 1, 34, 1, 27, 1, 4, 1, 32, 1, 20, 1, 8, 1, 23, 1, 4, 1, 19, 2, 4, 
		    1, 21, 1, 28, 1, 33, 1, 24, 1, 29, 1, 4, 1, 30, 1, 22, 1, 25, 1, 26, 2, 4, 1, 31, 2, 4, 1, 38, 1, 13, 
		    1, 39, 2, 9, 37, 0, 1, 0, 8088, 0, 1, 9, 4033, 0, 1, 0, 53088, 0, 63, 9, 96, 0, 0
		  };
		/// <summary>
		/// Maps every UTF-16 code unit to a character class, which becomes the column offset inside
		/// a state's row of ZZ_TRANS.
		/// </summary>
		private static readonly char[] ZZ_CMAP = zzUnpackCMap(ZZ_CMAP_PACKED);


		private static readonly ushort[] ZZ_ACTION_PACKED_0 = new ushort[] { 
		    2, 0, 1, 1, 1, 0, 2, 2, 1, 3, 1, 4, 1, 5, 2, 6, 1, 7, 1, 5, 5, 7, 
		    1, 2, 2, 7, 6, 5, 1, 8, 1, 9, 1, 10, 2, 11, 1, 12, 1, 1, 1, 13, 1, 14, 2, 13, 
		    1, 15, 2, 16, 1, 17, 1, 18, 1, 19, 1, 5, 2, 0, 1, 20, 1, 21, 1, 22, 1, 23, 1, 24, 
		    1, 25, 1, 26, 1, 27, 8, 5, 3, 0, 1, 28, 1, 5, 1, 0, 1, 29, 3, 5, 1, 30, 4, 5, 
		    1, 31, 1, 0, 1, 32, 2, 5, 1, 33, 2, 5, 1, 34, 1, 35, 1, 5, 1, 36, 2, 5, 1, 37, 
		    1, 5, 1, 38, 1, 5, 1, 39, 1, 40, 0
		  };

		private static readonly ushort[] ZZ_ROWMAP_PACKED_0 = new ushort[] { 
		    0, 0, 0, 40, 0, 80, 0, 120, 0, 160, 0, 200, 0, 160, 0, 240, 0, 280, 0, 320, 0, 360, 
		    0, 160, 0, 400, 0, 440, 0, 480, 0, 520, 0, 560, 0, 600, 0, 640, 0, 680, 0, 720, 0, 760, 
		    0, 800, 0, 840, 0, 880, 0, 920, 0, 960, 0, 160, 0, 160, 0, 160, 0, 160, 0, 1000, 0, 160, 
		    0, 1040, 0, 1080, 0, 1120, 0, 160, 0, 1160, 0, 160, 0, 160, 0, 1200, 0, 160, 0, 160, 0, 1240, 
		    0, 1280, 0, 440, 0, 1320, 0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 160, 0, 280, 
		    0, 1360, 0, 1400, 0, 1440, 0, 1480, 0, 1520, 0, 1560, 0, 1600, 0, 1640, 0, 1080, 0, 1160, 0, 1680, 
		    0, 160, 0, 1720, 0, 1760, 0, 160, 0, 1800, 0, 1840, 0, 1880, 0, 280, 0, 1920, 0, 1960, 0, 2000, 
		    0, 2040, 0, 280, 0, 2080, 0, 160, 0, 2120, 0, 2160, 0, 280, 0, 2200, 0, 2240, 0, 280, 0, 280, 
		    0, 2280, 0, 280, 0, 2320, 0, 2360, 0, 280, 0, 2400, 0, 280, 0, 2440, 0, 280, 0, 280, 0
		  };


		private static readonly ushort[] ZZ_TRANS_PACKED_0 = new ushort[] { 
		    1, 5, 1, 6, 1, 7, 1, 8, 1, 9, 1, 10, 1, 11, 1, 12, 1, 13, 
		    1, 5, 1, 14, 1, 12, 1, 15, 1, 16, 1, 17, 1, 18, 1, 19, 1, 20, 1, 21, 1, 22, 1, 23, 
		    2, 9, 1, 24, 1, 9, 1, 25, 4, 9, 1, 26, 1, 9, 1, 27, 2, 9, 1, 28, 1, 12, 1, 29, 
		    1, 30, 1, 5, 1, 31, 1, 32, 1, 33, 37, 31, 1, 34, 1, 35, 1, 34, 1, 36, 5, 34, 1, 37, 
		    1, 38, 1, 37, 1, 34, 1, 37, 21, 34, 1, 37, 1, 34, 2, 37, 1, 39, 1, 40, 1, 41, 1, 42, 
		    34, 40, 1, 43, 2, 40, 42, 0, 1, 7, 40, 0, 1, 8, 40, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		    16, 9, 12, 0, 1, 44, 37, 0, 2, 11, 1, 44, 36, 0, 3, 9, 1, 0, 1, 9, 10, 0, 15, 9, 
		    1, 45, 8, 0, 1, 46, 1, 47, 3, 0, 1, 47, 10, 0, 16, 47, 17, 0, 1, 48, 40, 0, 1, 49, 
		    40, 0, 1, 50, 40, 0, 1, 51, 39, 0, 1, 52, 39, 0, 1, 53, 39, 0, 1, 54, 28, 0, 3, 9, 
		    1, 0, 1, 55, 10, 0, 9, 9, 1, 56, 6, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 2, 9, 
		    1, 57, 9, 9, 1, 58, 1, 9, 1, 59, 1, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 5, 9, 
		    1, 60, 10, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 11, 9, 1, 61, 4, 9, 9, 0, 3, 9, 
		    1, 0, 1, 9, 10, 0, 1, 9, 1, 62, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 1, 9, 
		    1, 63, 14, 9, 7, 0, 1, 33, 37, 0, 1, 34, 1, 64, 7, 34, 3, 0, 1, 34, 1, 0, 21, 34, 
		    1, 0, 1, 34, 5, 0, 1, 34, 37, 0, 1, 34, 1, 64, 1, 34, 1, 36, 5, 34, 3, 0, 1, 34, 
		    1, 0, 21, 34, 1, 0, 1, 34, 6, 0, 1, 65, 1, 66, 3, 0, 1, 66, 10, 0, 16, 66, 7, 0, 
		    1, 42, 42, 0, 2, 44, 1, 0, 1, 67, 35, 0, 3, 9, 1, 0, 1, 9, 10, 0, 2, 9, 1, 68, 
		    13, 9, 8, 0, 1, 69, 3, 47, 1, 0, 1, 47, 2, 0, 1, 70, 7, 0, 16, 47, 9, 0, 3, 9, 
		    1, 0, 1, 9, 10, 0, 10, 9, 1, 71, 5, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 3, 9, 
		    1, 72, 12, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 1, 73, 15, 9, 9, 0, 3, 9, 1, 0, 
		    1, 9, 10, 0, 13, 9, 1, 74, 2, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 3, 9, 1, 75, 
		    2, 9, 1, 76, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 7, 9, 1, 77, 8, 9, 9, 0, 
		    3, 9, 1, 0, 1, 9, 10, 0, 6, 9, 1, 78, 9, 9, 9, 0, 3, 9, 1, 0, 1, 79, 10, 0, 
		    16, 9, 8, 0, 1, 80, 3, 66, 1, 0, 1, 66, 2, 0, 1, 81, 7, 0, 16, 66, 9, 0, 3, 9, 
		    1, 0, 1, 9, 10, 0, 3, 9, 1, 82, 12, 9, 8, 0, 1, 69, 1, 47, 3, 0, 1, 47, 2, 0, 
		    1, 70, 7, 0, 16, 47, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 5, 9, 1, 83, 10, 9, 9, 0, 
		    3, 9, 1, 0, 1, 9, 10, 0, 1, 9, 1, 84, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		    6, 9, 1, 85, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 7, 9, 1, 86, 8, 9, 9, 0, 
		    3, 9, 1, 0, 1, 9, 10, 0, 5, 9, 1, 87, 10, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 
		    1, 9, 1, 88, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 7, 9, 1, 89, 8, 9, 8, 0, 
		    1, 80, 1, 66, 3, 0, 1, 66, 2, 0, 1, 81, 7, 0, 16, 66, 9, 0, 3, 9, 1, 0, 1, 9, 
		    10, 0, 1, 9, 1, 90, 14, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 11, 9, 1, 91, 4, 9, 
		    9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 3, 9, 1, 92, 12, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		    10, 0, 8, 9, 1, 93, 7, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 11, 9, 1, 94, 4, 9, 
		    9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 6, 9, 1, 95, 9, 9, 9, 0, 3, 9, 1, 0, 1, 9, 
		    10, 0, 7, 9, 1, 96, 8, 9, 9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 14, 9, 1, 97, 1, 9, 
		    9, 0, 3, 9, 1, 0, 1, 9, 10, 0, 8, 9, 1, 98, 7, 9, 5, 0, 0
		  };
		private const int ZZ_UNKNOWN_ERROR = 0;
		private const int ZZ_NO_MATCH = 1;
		private const int ZZ_PUSHBACK_2BIG = 2;
		/// <summary>
		/// Indexed by the ZZ_* error codes above; zzScanError falls back to entry 0 for any code
		/// outside the array.
		/// </summary>
		private static readonly string[] ZZ_ERROR_MSG = new string[] { 
		    "Unkown internal scanner error", 
		    "Error: could not match input", 
		    "Error: pushback value was too large"
		  };

		private static readonly ushort[] ZZ_ATTRIBUTE_PACKED_0 = new ushort[] { 
		    2, 0, 1, 1, 1, 0, 1, 9, 1, 1, 1, 9, 4, 1, 1, 9, 15, 1, 4, 9, 1, 1, 
		    1, 9, 3, 1, 1, 9, 1, 1, 2, 9, 1, 1, 2, 9, 2, 1, 2, 0, 7, 9, 9, 1, 3, 0, 
		    1, 9, 1, 1, 1, 0, 1, 9, 9, 1, 1, 0, 1, 9, 17, 1, 0
		  };
		/// <summary>
		/// Action number for each DFA state, which is the value the switch in yylex dispatches on.
		/// </summary>
		private static readonly int[] ZZ_ACTION = zzUnpackAction();
		private static readonly int[] ZZ_ROWMAP = zzUnpackRowMap();
		/// <summary>
		/// Flattened transition table: ZZ_ROWMAP gives each state's base offset, and adding a
		/// character class gives the next state, or -1 for no transition.
		/// </summary>
		private static readonly int[] ZZ_TRANS = zzUnpackTrans();
		/// <summary>
		/// Per-state flags: the value 1 marks a state that ends a match, and 8 marks one where
		/// scanning can stop at once.
		/// </summary>
		private static readonly int[] ZZ_ATTRIBUTE = zzUnpackAttribute();
		private TextReader zzReader;
		private int zzState;
		private int zzLexicalState = YYINITIAL;
		/// <summary>
		/// Holds unread input; valid characters run from zzStartRead up to zzEndRead.
		/// </summary>
		private char[] zzBuffer = new char[ZZ_BUFFERSIZE];
		/// <summary>
		/// End of the last accepted match; the next call to yylex starts scanning here.
		/// </summary>
		private int zzMarkedPos;
		private int zzPushbackPos;
		private int zzCurrentPos;
		/// <summary>
		/// Start of the current match, used by yytext, yylength and yycharat.
		/// </summary>
		private int zzStartRead;
		private int zzEndRead;
		private int yyline;
		/// <summary>
		/// Running count of characters consumed before the current match.
		/// </summary>
		private int yychar;
		private int yycolumn;
		private bool zzAtBOL = true;
		private bool zzAtEOF;
		private bool zzEOFDone;

		/// <summary>
		/// Static, so every Lexer instance shares it; constructing a lexer or reaching end of input
		/// resets it to 1.
		/// </summary>
		private static int line = 1;
		internal Lexer(TextReader @in)
		{
			this.zzReader = @in;
			// Restarts line numbering for the new input, which also affects any other live Lexer
			// because the field is static.
			line = 1;
		}

		/// <summary>
		/// Wraps the stream in a StreamReader and defers to the TextReader constructor.
		/// </summary>
		internal Lexer(System.IO.Stream @in):this(new System.IO.StreamReader(@in))
		{
		}


		private static int[] zzUnpackAction()
		{
			int[] result = new int[98];
			int offset = 0;
			offset = zzUnpackAction(ZZ_ACTION_PACKED_0, offset, result);
			return result;
		}

		/// <summary>
		/// Expands (count, value) pairs into runs, so a pair (3, 5) writes three 5s starting at
		/// offset; returns the index just past the last written entry.
		/// </summary>
		private static int zzUnpackAction(ushort[] packed, int offset, int[] result)
		{
			int i = 0;
			int j = offset;
			int l = packed.Length;
			while (i + 1 < l)
			{
				int count = packed[i++];
				int value = packed[i++];
				do
					result[j++] = value;
				while (--count > 0);
			}
			return j;
		}


		private static int[] zzUnpackRowMap()
		{
			int[] result = new int[98];
			int offset = 0;
			offset = zzUnpackRowMap(ZZ_ROWMAP_PACKED_0, offset, result);
			return result;
		}

		/// <summary>
		/// Combines each pair of 16-bit values into one int, high half first, so a pair (1, 5)
		/// yields 65541; one entry is written per state.
		/// </summary>
		private static int zzUnpackRowMap(ushort[] packed, int offset, int[] result)
		{
			int i = 0;
			int j = offset;
			int l = packed.Length;
			while (i + 1 < l)
			{
				int high = packed[i++] << 16;
				result[j++] = high | packed[i++];
			}
			return j;
		}

		private static int[] zzUnpackTrans()
		{
			int[] result = new int[2480];
			int offset = 0;
			offset = zzUnpackTrans(ZZ_TRANS_PACKED_0, offset, result);
			return result;
		}

		/// <summary>
		/// Expands (count, value) runs as in zzUnpackAction but subtracts 1 from each value, so a
		/// packed 0 becomes the -1 that yylex treats as no transition; a pair (2, 7) writes two 6s.
		/// </summary>
		private static int zzUnpackTrans(ushort[] packed, int offset, int[] result)
		{
			int i = 0;
			int j = offset;
			int l = packed.Length;
			while (i + 1 < l)
			{
				int count = packed[i++];
				int value = packed[i++];
				--value;
				do
					result[j++] = value;
				while (--count > 0);
			}
			return j;
		}

		private static int[] zzUnpackAttribute()
		{
			int[] result = new int[98];
			int offset = 0;
			offset = zzUnpackAttribute(ZZ_ATTRIBUTE_PACKED_0, offset, result);
			return result;
		}

		private static int zzUnpackAttribute(ushort[] packed, int offset, int[] result)
		{
			int i = 0;
			int j = offset;
			int l = packed.Length;
			while (i + 1 < l)
			{
				int count = packed[i++];
				int value = packed[i++];
				do
					result[j++] = value;
				while (--count > 0);
			}
			return j;
		}

		public static int Line {
			get { return line; }
		}

		public bool IsEnd(){
			return zzAtEOF;
		}

		/// <summary>
		/// The parser that receives token values; it must be set before yylex runs any action that
		/// reads or writes yylval.
		/// </summary>
		public Parser Token {get;set;}

		/// <summary>
		/// Forwards to Token.Yylval, so string-building actions accumulate their text on the parser
		/// rather than on the lexer.
		/// </summary>
		public Object yylval {
			get{ return Token.Yylval;}
			set{ Token.Yylval = value; }
		}
		public bool IsError {get;private set;}

		public void print(string msg){
		}

		/// <summary>
		/// Counts '\n' characters as the length lost when they are removed; for "a\nb\n" that is 4
		/// - 2 = 2.
		/// </summary>
		private int getLineCount(string msg){
			return msg.Length - msg.Replace("\n", string.Empty).Length;
		}


		/// <summary>
		/// Expands (count, value) runs into a 65536-entry table, reading exactly 134 packed values.
		/// </summary>
		private static char[] zzUnpackCMap(ushort[] packed)
		{
			char[] map = new char[0x10000];
			int i = 0;
			int j = 0;
			while (i < 134)
			{
				int count = packed[i++];
				char value = (char)packed[i++];
				do
					map[j++] = value;
				while (--count > 0);
			}
			return map;
		}


		/// <summary>
		/// Returns true when the reader has no more input, and false when new characters were
		/// appended.
		/// </summary>
		private bool zzRefill()
		{


			/* first: make room (if you can) */
			if (zzStartRead > 0)
			{
				// Slides the unread tail, starting at the current match, to the front so that read
				// space opens up at the end without losing the partial match.
				System.Array.Copy(zzBuffer, zzStartRead, zzBuffer, 0, zzEndRead - zzStartRead);

				/* translate stored positions */
				zzEndRead -= zzStartRead;
				// Every stored position shifts by the same amount so that it still points at the
				// same character.
				zzCurrentPos -= zzStartRead;
				zzMarkedPos -= zzStartRead;
				zzPushbackPos -= zzStartRead;
				zzStartRead = 0;
			}

			/* is the buffer big enough? */
			if (zzCurrentPos >= zzBuffer.Length)
			{
				/* if not: blow it up */
				char[] newBuffer = new char[zzCurrentPos * 2];
				// Growth doubles the current scan position, which is already at least the old
				// length, so the new buffer always has room to read more.
				System.Array.Copy(zzBuffer, 0, newBuffer, 0, zzBuffer.Length);
				zzBuffer = newBuffer;
			}

			/* finally: fill the buffer with new input */
			int numRead = zzReader.Read(zzBuffer, zzEndRead, zzBuffer.Length - zzEndRead);

			// A read of 0 characters is treated as end of input.
			if (numRead <= 0)
			{
				return true;
			}
			else
			{
				zzEndRead += numRead;
				return false;
			}
		}

		
		/// <summary>
		/// Marks end of input and discards buffered text, so the next yylex call reaches the
		/// end-of-input handling without touching the reader again.
		/// </summary>
		public void yyclose()
		{
			zzAtEOF = true;			/* indicate end of file */
			zzEndRead = zzStartRead;  /* invalidate buffer    */

			if (zzReader != null)
				zzReader.Close();
		}


		/// <summary>
		/// Reuses this lexer on a new reader by clearing buffer positions and counters and
		/// returning to YYINITIAL; the buffer array itself is kept.
		/// </summary>
		public void yyreset(System.IO.TextReader reader)
		{
			zzReader = reader;
			zzAtBOL = true;
			zzAtEOF = false;
			zzEndRead = zzStartRead = 0;
			zzCurrentPos = zzMarkedPos = zzPushbackPos = 0;
			yyline = yychar = yycolumn = 0;
			zzLexicalState = YYINITIAL;
		}

		
		public int yystate()
		{
			return zzLexicalState;
		}


		
		/// <summary>
		/// Takes effect from the next match, because yylex reads zzLexicalState only when a match
		/// starts.
		/// </summary>
		public void yybegin(int newState)
		{
			zzLexicalState = newState;
		}


		/// <summary>
		/// Copies the current match, which runs from zzStartRead up to zzMarkedPos.
		/// </summary>
		public string yytext()
		{
			return (new System.String(zzBuffer, zzStartRead, zzMarkedPos - zzStartRead));
		}


		public char yycharat(int pos)
		{
			return zzBuffer[zzStartRead + pos];
		}


		public int yylength()
		{
			return zzMarkedPos - zzStartRead;
		}


		/// <summary>
		/// Always throws; an unknown code produces the generic message instead of an index error.
		/// </summary>
		private void zzScanError(int errorCode)
		{
			string message;
			try
			{
				message = ZZ_ERROR_MSG[errorCode];
			}
			catch (System.IndexOutOfRangeException)
			{
				message = ZZ_ERROR_MSG[ZZ_UNKNOWN_ERROR];
			}

			throw new System.Exception(message);
		} 


		
		/// <summary>
		/// Moves the end of the match back by number characters, so they are scanned again on the
		/// next match; asking for more than the match length throws.
		/// </summary>
		public void yypushback(int number)
		{
			if (number > yylength())
				zzScanError(ZZ_PUSHBACK_2BIG);

			zzMarkedPos -= number;
		}


		

		/// <summary>
		/// The zzEOFDone flag makes the reset of line run only on the first end-of-input.
		/// </summary>
		private void zzDoEOF()
		{
			if (!zzEOFDone)
			{
				zzEOFDone = true;
				line = 1;
			}
		}


		/// <summary>
		/// Runs matches in a loop: each action either returns a token code or falls through so that
		/// scanning continues with the next match, and returned ints are converted to Yytoken
		/// implicitly.
		/// </summary>
		public Yytoken yylex()
		{
			int zzInput = 0;
			int zzAction;

			// cached fields:
			int zzCurrentPosL;
			int zzMarkedPosL;
			int zzEndReadL = zzEndRead;
			char[] zzBufferL = zzBuffer;
			char[] zzCMapL = ZZ_CMAP;

			int[] zzTransL = ZZ_TRANS;
			int[] zzRowMapL = ZZ_ROWMAP;
			int[] zzAttrL = ZZ_ATTRIBUTE;


			while (true)
			{
				zzMarkedPosL = zzMarkedPos;

				// Adds the length of the previous match before the new match begins.
				yychar += zzMarkedPosL - zzStartRead;
				
				zzAction = -1;

				// The new match starts where the last accepted one ended, so any characters
				// scanned past that point are read again.
				zzCurrentPosL = zzCurrentPos = zzStartRead = zzMarkedPosL;
				zzState = zzLexicalState;
				
				while (ZZ_SPURIOUS_WARNINGS_SUCK)
				{
					// Refills only when the buffered text is used up, and then copies the
					// positions back out because zzRefill may move or replace the buffer.
					if (zzCurrentPosL < zzEndReadL)
					{
						zzInput = zzBufferL[zzCurrentPosL++];
					}
					else if (zzAtEOF)
					{
						zzInput = YYEOF;
						break;
					}
					else
					{
						// store back cached positions
						zzCurrentPos = zzCurrentPosL;
						zzMarkedPos = zzMarkedPosL;
						bool eof = zzRefill();
						// get translated positions and possibly new buffer
						zzCurrentPosL = zzCurrentPos;
						zzMarkedPosL = zzMarkedPos;
						zzBufferL = zzBuffer;
						zzEndReadL = zzEndRead;
						if (eof)
						{
							zzInput = YYEOF;
							break;
						}
						else
						{
							zzInput = zzBufferL[zzCurrentPosL++];
						}
					}
					// Looks up the next state from the current state's row plus the class of the
					// input character.
					int zzNext = zzTransL[zzRowMapL[zzState] + zzCMapL[zzInput]];
					
					if (zzNext == -1)
					{
						break;
					}

					zzState = zzNext;

					int zzAttributes = zzAttrL[zzState];
					// Records the longest match so far: the state that supplies the action and the
					// position just after its last character.
					if ((zzAttributes & 1) == 1)
					{
						zzAction = zzState;
						zzMarkedPosL = zzCurrentPosL;
						if ((zzAttributes & 8) == 8)
						{
							break;
						}
					}

				}
				
				// Fixes the end of the match at the last accepting position, not where scanning
				// stopped.
				zzMarkedPos = zzMarkedPosL;

				// A zzAction of -1 means no state accepted, so it falls to the default branch.
				switch ((zzAction < 0) ? zzAction : ZZ_ACTION[zzAction])
				{
					case 39:
						if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 276;
						}
						break;
					case 38:
						if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 264;
						}
						break;
					case 28:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							char[] c = {'f'};
							// TrimEnd strips every trailing 'f' before "0" is appended, so "1.5f"
							// becomes "1.5" and then "1.50".
							var decimalString = yytext().TrimEnd(c);
							yylval = decimalString + "0";
							return 258;
						}
						break;
					case 32:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							var str = yytext();
						
							// Adds the newlines in the match to the line counter before they are
							// collapsed away.
							line += getLineCount(str);
							str = str.Replace("\r",string.Empty);
							str = str.Replace("\t"," ");
							// Each whitespace run becomes a comma, and commas next to brackets are
							// dropped; "[ a b ]" turns into "[,a,b,]", then "[a,b,]", then
							// "[a,b]".
							yylval = yylval + new System.Text.RegularExpressions.Regex("[\\s]+").Replace(str,",").Replace("[,","[").Replace(",]","]"); 
						}
						break;
					case 24:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 269;
						}
						break;
					case 19:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval = yytext();
							return 257;
						}
						break;
					case 26:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 271;
						}
						break;
					case 23:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 268;
						}
						break;
					case 1:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							var str = yytext();
							
							line += getLineCount(str);
							str = str.Replace("\r",string.Empty);
							// Tabs expand to four spaces here, unlike the single space used in the
							// bracketed case above.
							str = str.Replace("\t","    ");
							yylval = yylval + str; 
							
						}
						break;
					case 29:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval = yytext();
							return 262;
						}
						break;
					case 36:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval = yytext();
							return 260;
						}
						break;
					case 14:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
						}
						break;
					case 2:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							// Reports the offending text with the current line number and keeps
							// scanning.
							print("line: " + line + " : 識別子として認識できません。:" +yytext());
						}
						break;
					case 6:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval =  yytext();
							return 259;
						}
						break;
					case 35:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval =  yytext();
							return 260;
						}
						break;
					case 22:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 267;
						}
						break;
					case 10:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yybegin(MESSAGE);
						}
						break;
					case 17:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							print("line: " + line + " :　文字列の途中での改行はできません。:" +yytext());
						}
						break;
					case 33:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 281;
						}
						break;
					case 18:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yybegin(YYINITIAL);
							return 261;
						}
						break;
					case 40:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 282;
						}
						break;
					case 8:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 285;
						}
						break;
					case 4:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
						
						}
						break;
					case 16:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval = yylval + yytext();
						}
						break;
					case 21:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 266;
						}
						break;
					case 34:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 277;
						}
						break;
					case 20:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yybegin(COMMENT);
						}
						break;
					case 31:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 283;
						}
						break;
					case 15:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yybegin(YYINITIAL);
							return 263;
						}
						break;
					case 25:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 270;
						}
						break;
					case 13:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							print("line: " + line + " : 使用できない文字です。:" + yytext());
						}
						break;
					case 3:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							line++;
							// Counts the line and returns the character code of newline itself as
							// the token.
							return (int)'\n';
						}
						break;
					case 5:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yylval =  yytext();
							return 262;
						}
						break;
					case 12:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							yybegin(YYINITIAL);
							// Ends the state and returns the last matched character to the input,
							// so it is scanned again under YYINITIAL.
							yypushback(1);
						}
						break;
					case 27:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 280;
						}
						break;
					case 30:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 284;
						}
						break;
					case 7:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							// A single-character token is returned as its own character code.
							return (int)yytext()[0];
						}
						break;
					case 37:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							return 278;
						}
						break;
					case 9:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
							// Starts from an empty string so that later appends build only this
							// string's text rather than any earlier value.
							yylval = "";
							yybegin(STRING);
						}
						break;
					case 11:
						 if (ZZ_SPURIOUS_WARNINGS_SUCK)
						{
						}
						break;
					default: 
						// Treated as end of input only when the scan consumed nothing; otherwise
						// the text matched no rule and zzScanError throws.
						if (zzInput == YYEOF && zzStartRead == zzCurrentPos)
						{
							zzAtEOF = true;
							zzDoEOF();
							int i = zzLexicalState;
							if (i == YYINITIAL)
							{
								if (ZZ_SPURIOUS_WARNINGS_SUCK)
								{
									// Ending in YYINITIAL returns code 0, while ending inside any
									// other lexical state returns null.
									return 0;
								}
							}
							else
							{
								return null;
							}
						}
						else
						{
							zzScanError(ZZ_NO_MATCH);
						}
						break;
				}
			}
		}


	}
}
