/*
 * Loads a compiled script image, rebuilds its tables and runs it one instruction at a time through
 * an array of per-command handlers. init parses the header and every table, and it must succeed
 * before dispatchCommand is used. dispatchCommand finds each instruction's byte position from Bcc
 * and calls the handler stored for its command byte. The handlers share the value stack in
 * CommonObj: they push and pop operands, resolve reference slots to the slots they point at, and
 * move Bcc for jumps, calls and returns. createClone and createLinkedClone build further instances
 * over the already loaded data, and the linked form gets its own cloned CommonObj. Caught
 * exceptions are turned into messages by exceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

namespace Kite {
	/// <summary>
	///
	/// Byte コード最適化済みランタイム実装
	///
	/// </summary>
	public class BCInterpreterV100 : BCInterpreter {

		public BCInterpreterV100() : base() {
		}

		/// <summary>
		/// These values locate parts of a call frame relative to CurStackStartIdx. ArgNumOffset is
		/// always one above ArgOffsetProp, so with -4 the argument count sits at start - 3.
		/// </summary>
		public override int ArgOffset { get { return BCInterpreterV100.ArgOffsetProp; } }
		public override int ArgNumOffset { get { return BCInterpreterV100.ArgOffsetProp + 1; } }
		public override int LocalValueStackOffset { get { return BCInterpreterV100.LocalValueStackOffsetProp; } }
		public override int ConstValueStackOffset { get { return BCInterpreterV100.ConstValueStackOffsetProp; } }
		public override int CallerEnvVarStackNum { get { return BCInterpreterV100.CallerEnvVarStackNumProp; } }
		public override int OutScriptFunction { get { return -1; } }

		/// <summary>
		/// These are read by commandReturn and commandRet, which give this frame layout below
		/// CurStackStartIdx: return slot, then the arguments, then the argument count at -3, the
		/// saved previous start at -2 and the return Bcc at -1. The three slots from -3 to -1 match
		/// CallerEnvVarStackNumProp.
		/// </summary>
		public static int ArgOffsetProp { get { return -4; } }
		public static int LocalValueStackOffsetProp { get { return 1; } }
		public static int ConstValueStackOffsetProp { get { return 1; } }
		public static int CallerEnvVarStackNumProp { get { return 3; } }

		/// <summary>
		/// Selects the arithmetic that calc hands to the calcXxx helpers.
		/// </summary>
		public enum Operator {
			OperatorPlus = 0,
			OperatorSub,
			OperatorMult,
			OperatorDiv
		}

		// 命令族
		[StructLayout(LayoutKind.Explicit)]
		public struct ByteCode {
			/// <summary>
			/// Explicit offsets pack an instruction with no padding: command, type and bRef take
			/// one byte each and val takes 8 bytes from offset 3. TYPE_OFFSET, REF_OFFSET and
			/// VAL_OFFSET read the same positions from the raw byte array.
			/// </summary>
			[FieldOffset(0)]
			public byte command;	// BCInterpreter.Command, 1 byte
			[FieldOffset(1)]
			public BCInterpreter.Type type;		// BCInterpreter.Type, 1 byte
			[FieldOffset(2)]
			public byte bRef;		// BCInterpreter.ReferenceMode, 1 byte
			[FieldOffset(3)]
			public long val;				// 8 byte

			/// <summary>
			/// Written by hand as 1+1+1+8 and must match the offsets above. init divides the code
			/// section by it, and dispatchCommand multiplies Bcc by it to find each instruction.
			/// </summary>
			public static int Size { get { return 11; } }
		}
		public override int ByteCodeSize { get { return ByteCode.Size; } }

		/// <summary>
		/// Copies the loaded tables and Bcc bookkeeping into a fresh instance without parsing the
		/// bytes again. CommonObj is not assigned here; createLinkedClone sets it afterwards.
		/// </summary>
		public override BCInterpreter createClone() {
			BCInterpreterV100 res = new BCInterpreterV100();
			res.BccNum = BccNum;
			res.ByteCodeList = ByteCodeList;
			res.ByteCodeOffset = ByteCodeOffset;
			res.ReadyPlay = ReadyPlay;
			res.ConstStringTable = ConstStringTable;
			res.FuncTable = FuncTable;
			res.ImportList = ImportList;
			res.GlobalValDict = GlobalValDict;
			res.ConstValDict = ConstValDict;
			res.ScriptName = ScriptName;
			res.ScriptLineTable = ScriptLineTable;
			res.JumpToBccDict = JumpToBccDict;
			// Handlers are delegates bound to the instance that created them, and the new
			// instance's commandFuncs_ starts empty. Without this call, dispatchCommand on the
			// clone would invoke null entries.
			res.createCommandHandlerList();
			return res;
		}
		public override BCInterpreter createLinkedClone() {
			// Builds a clone with its own copy of CommonObj, then rewires the import list so that
			// every imported interpreter points at that copy instead of the original.
			BCInterpreter res = createClone();
			res.CommonObj = CommonObj.clone();

			// 自身に紐づくCommonObjを作った自分に設定し直す
			for (int i = 0; i < res.CommonObj.ImportObjList.Count; ++i) {
				if (res.ScriptName == res.CommonObj.ImportObjList[i].ScriptName) {
					res.CommonObj.ImportObjList[i] = res;
					break;
				}
			}
			// 新しいCommonObjを指すようにimportしているオブジェクトも再設定しなおす
			for (int i = 0; i < res.CommonObj.ImportObjList.Count; ++i) {
				// Each import gets the new CommonObj, and its link lists are rebuilt as new List
				// copies of the lists at the same index in the old CommonObj. Later edits to one
				// clone's lists therefore don't reach the other.
				res.CommonObj.ImportObjList[i].CommonObj = res.CommonObj;
				res.CommonObj.ImportObjList[i].GlobalValLinkList = new List<int>(CommonObj.ImportObjList[i].GlobalValLinkList);
				res.CommonObj.ImportObjList[i].ConstValLinkList = new List<int>(CommonObj.ImportObjList[i].ConstValLinkList);
				res.CommonObj.ImportObjList[i].OwnerIdx = CommonObj.ImportObjList[i].OwnerIdx;
			}

			// グローバル変数/const変数はコピー(動的に生成されることが多いと予想されるので  最初のスレッドが全部持つ
			// ( グローバル変数はCommonObj.StacksのClearの仕様上、最初に置いておかなければならないため
			for (int i = 0; i < res.CommonObj.GlobalValDict.Count; ++i) {
				res.CommonObj.Stacks[i] = this.CommonObj.Stacks[i];
			}
			// const変数がグローバル変数に続くように置いておく
			for (int i = res.CommonObj.GlobalValDict.Count; i < res.CommonObj.GlobalValDict.Count + res.CommonObj.ConstValDict.Count; ++i) {
				res.CommonObj.Stacks[i] = this.CommonObj.Stacks[i];
			}

			return res;
		}

		public override bool init(byte[] byteCodeList, Action callback = null, int stackNum = 128) {
			// An instance that is already loaded returns true without reading again, so the tables
			// below are never appended to twice through this path.
			if (ReadyPlay) return true;
			try {
				if (byteCodeList == null) {
					exception("init", "バイトコードがありません");
					return false;
				}
				BCInterpreterV100.ScriptDataHeader header = new BCInterpreterV100.ScriptDataHeader();
				if (header.toHeader(byteCodeList, 0) == false) {
					// byteが壊れている
					exception("init", "バイトデータに不整合があります（ヘッダーエラー）");
					return false;
				}
				Version = header.version;
				// Only format version 100 is accepted; any other value fails before any table is
				// read.
				if (Version != 100) {
					exception("init", "バイトデータのバージョンが対応していません（ヘッダーエラー）: version = " + Version);
					return false;
				}
				// 定数文字列テーブルを起こす
				var ofs = header.constStringTableOffset;
				// Each string record is a 4-byte length followed by that many UTF-8 bytes. ofs
				// moves past both, so the records are read back to back from the table offset.
				for (int i = 0; i < header.constStringNum; ++i) {
					var len   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var str = Encoding.UTF8.GetString(byteCodeList, ofs, len); ofs += len;
					ConstStringTable.Add(str);
				}
				// 関数テーブルを起こす
				ofs = header.functionTableOffset;
				// A function record is a flag byte (1 sets bInScript), a length-prefixed name, a
				// 4-byte start bcc and a 1-byte argc, which is 10 bytes plus the name.
				for (int i = 0; i < header.functionNum; ++i) {
					var f = new FunctionDefine();
					byte tmp = byteCodeList[ofs];
					f.bInScript = (tmp==1);
					ofs += 1;
					var len   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					f.name = Encoding.UTF8.GetString(byteCodeList, ofs, len); ofs += len;
					f.bcc = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					f.argc = byteCodeList[ofs]; ofs += 1;
					FuncTable.Add(f);
				}
				// インポートテーブルを起こす
				ofs = header.importTableOffset;
				for (int i = 0; i < header.importTableNum; ++i) {
					var len   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var str = Encoding.UTF8.GetString(byteCodeList, ofs, len); ofs += len;
					ImportList.Add(str);
				}
				// グローバル変数テーブルを起こす
				ofs = header.globalValueTableOffset;
				// Global and const records put a 4-byte value before the length-prefixed name. A
				// repeated name makes Dictionary.Add throw ArgumentException, which the catch
				// below reports.
				for (int i = 0; i < header.globalValueTableNum; ++i) {
					var val   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var len   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var name = Encoding.UTF8.GetString(byteCodeList, ofs, len); ofs += len;
					GlobalValDict.Add(name, val);
				}
				// const変数テーブルを起こす
				ofs = header.constValueTableOffset;
				for (int i = 0; i < header.constValueTableNum; ++i) {
					var val   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var len   = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					var name = Encoding.UTF8.GetString(byteCodeList, ofs, len); ofs += len;
					ConstValDict.Add(name, val);
				}
				// スクリプト名
				ofs = header.scriptNameOffset + 4; // バイトサイズのintは判定してるので、その先だけ処理する
				ScriptName = Encoding.UTF8.GetString(byteCodeList, ofs, (int)header.scriptNameNum);
				// CC<->スクリプト行テーブル+コンパイルハッシュを起こす
				ofs = header.scriptLineTableOffset;
				// Each line-table entry is two 16-bit values, 4 bytes in all, so a byte-code index
				// or line above 32767 cannot be held.
				for (int i = 0; i < header.scriptLineTableNum; ++i) {
					var val   = new LineTableData();
					val.byteCodeIdx = BitConverter.ToInt16(byteCodeList, ofs); ofs += 2;
					val.scriptLine  = BitConverter.ToInt16(byteCodeList, ofs); ofs += 2;
					ScriptLineTable.Add(val);
				}
				ofs = header.jumpToBccTableOffset;
				// Each record is a 64-bit key followed by a 4-byte target bcc, 12 bytes in all.
				// Keys have the form that commandJumpTo builds.
				for (int i = 0; i < header.jumpToBccTableNum; ++i) {
					var strCrc  = BitConverter.ToUInt64(byteCodeList, ofs); ofs += 8;
					var bcc = BitConverter.ToInt32(byteCodeList, ofs); ofs += 4;
					JumpToBccDict.Add(strCrc, bcc);
				}

				// バイトコード部
				Bcc = 0;
				// A 110-byte section gives 10 instructions. A size such as 111, which leaves part
				// of an instruction, is rejected below and ReadyPlay stays false.
				BccNum = header.byteCodeByteSize / ByteCode.Size;
				ByteCodeList = byteCodeList;
				Callback = callback;
				ByteCodeOffset = (int)header.byteCodeOffset;
				if ((header.byteCodeByteSize % ByteCode.Size) != 0) {
					exception("init", "バイトコードのサイズが正しくありません。( sz = " + header.byteCodeByteSize + ", unit = " + ByteCode.Size + ")" );
					return false;
				}
				// 共通処理部
				// 関数に与えられる引数の情報を格納
				CommonObj.Stacks = new Stack[stackNum];
				CommonObj.MaxStackNum = stackNum;
				CommonObj.CurStackNum = 0;

				// The handlers must be registered before ReadyPlay is set, because dispatchCommand
				// relies on them.
				createCommandHandlerList();
				ReadyPlay = true;
			} catch (Exception e) {
				// Any exception while parsing lands here, for example BitConverter reading past
				// the end of a truncated array. init then returns false and ReadyPlay remains
				// false.
				exceptionHandler(e);
				return false;
			}
			return true;
		}

		public class ScriptDataHeader : BCInterpreter.ScriptDataHeaderBase {
			public int constStringTableOffset;		// 定数文字列群
			public int constStringNum;				// 定数文字列の個数
			public int byteCodeOffset;				// バイトコード列
			public int byteCodeByteSize;
			public int functionTableOffset;			// 関数定義テーブル
			public int functionNum;					// 関数の数
			public int importTableOffset;			// import　テーブル
			public int importTableNum;				// importしているスクリプト名数
			public int globalValueTableOffset;		// グローバル変数テーブル
			public int globalValueTableNum;			// グローバル変数の数
			public int constValueTableOffset;		// const変数テーブル
			public int constValueTableNum;			// const変数の数
			public int scriptNameOffset;			// スクリプト名
			public int scriptNameNum;				// スクリプト名のバイト数
			public int scriptLineTableOffset;		// スクリプト行テーブル（(int bcc, int line)のペア
			public int scriptLineTableNum;
			public int jumpToBccTableOffset;		// anchor文字列crc -> bcc へのテーブル((uint crc, int bcc)のペア
			public int jumpToBccTableNum;
			/// <summary>
			/// The base header size plus the 18 int fields below, which is 72 bytes.
			/// </summary>
			public static new int Size { get { return BCInterpreter.ScriptDataHeaderBase.Size + 18 * 4; } }
			public ScriptDataHeader() : base() {}
			/// <summary>
			/// Reads the 18 fields in declaration order, starting right after the base part. The
			/// method returns true whenever reading finishes; an array too short for the header
			/// makes BitConverter throw instead.
			/// </summary>
			public override bool toHeader(byte[] byteData, int offset) {
				base.toHeader(byteData, offset);
				offset += BCInterpreter.ScriptDataHeaderBase.Size;
				constStringTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				constStringNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				byteCodeOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				byteCodeByteSize = BitConverter.ToInt32(byteData, offset); offset+=4;
				functionTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				functionNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				importTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				importTableNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				globalValueTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				globalValueTableNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				constValueTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				constValueTableNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				scriptNameOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				scriptNameNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				scriptLineTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				scriptLineTableNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				jumpToBccTableOffset = BitConverter.ToInt32(byteData, offset); offset+=4;
				jumpToBccTableNum = BitConverter.ToInt32(byteData, offset); offset+=4;
				return true;
			}
		};

		/// <summary>
		/// Each handler is stored at the index equal to its command byte. MSet shares commandNop,
		/// so it is accepted and does nothing. A command byte with no entry here would hit a null
		/// delegate in dispatchCommand.
		/// </summary>
		protected virtual void createCommandHandlerList() {
			commandFuncs_[(byte)BCInterpreter.Command.CommandNop] = new CommandFunc(this.commandNop);
			commandFuncs_[(byte)BCInterpreter.Command.CommandPush] = new CommandFunc(this.commandPush);
			commandFuncs_[(byte)BCInterpreter.Command.CommandPop] = new CommandFunc(this.commandPop);
			commandFuncs_[(byte)BCInterpreter.Command.CommandPushArg] = new CommandFunc(this.commandPushArg);
			commandFuncs_[(byte)BCInterpreter.Command.CommandAssign] = new CommandFunc(this.commandAssign);
			commandFuncs_[(byte)BCInterpreter.Command.CommandReturn] = new CommandFunc(this.commandReturn);
			commandFuncs_[(byte)BCInterpreter.Command.CommandAdd] = new CommandFunc(this.commandAdd);
			commandFuncs_[(byte)BCInterpreter.Command.CommandSub] = new CommandFunc(this.commandSub);
			commandFuncs_[(byte)BCInterpreter.Command.CommandMult] = new CommandFunc(this.commandMult);
			commandFuncs_[(byte)BCInterpreter.Command.CommandDiv] = new CommandFunc(this.commandDiv);
			commandFuncs_[(byte)BCInterpreter.Command.CommandCat] = new CommandFunc(this.commandCat);
			commandFuncs_[(byte)BCInterpreter.Command.CommandEq] = new CommandFunc(this.commandEq);
			commandFuncs_[(byte)BCInterpreter.Command.CommandNeq] = new CommandFunc(this.commandNeq);
			commandFuncs_[(byte)BCInterpreter.Command.CommandLL] = new CommandFunc(this.commandLL);
			commandFuncs_[(byte)BCInterpreter.Command.CommandLE] = new CommandFunc(this.commandLE);
			commandFuncs_[(byte)BCInterpreter.Command.CommandGL] = new CommandFunc(this.commandGL);
			commandFuncs_[(byte)BCInterpreter.Command.CommandGE] = new CommandFunc(this.commandGE);
			commandFuncs_[(byte)BCInterpreter.Command.CommandIf] = new CommandFunc(this.commandIf);
			commandFuncs_[(byte)BCInterpreter.Command.CommandCall] = new CommandFunc(this.commandCall);
			commandFuncs_[(byte)BCInterpreter.Command.CommandRet] = new CommandFunc(this.commandRet);
			commandFuncs_[(byte)BCInterpreter.Command.CommandExit] = new CommandFunc(this.commandExit);
			commandFuncs_[(byte)BCInterpreter.Command.CommandJump] = new CommandFunc(this.commandJump);
			commandFuncs_[(byte)BCInterpreter.Command.CommandMSet] = new CommandFunc(this.commandNop);
			commandFuncs_[(byte)BCInterpreter.Command.CommandMessage] = new CommandFunc(this.commandMessage);
			commandFuncs_[(byte)BCInterpreter.Command.CommandUnless] = new CommandFunc(this.commandUnless);
			commandFuncs_[(byte)BCInterpreter.Command.CommandJumpTo] = new CommandFunc(this.commandJumpTo);
			return;
		}

		protected override BCInterpreter.Command dispatchCommand() {
			// The byte position of the current instruction. For example, Bcc 5 with ByteCodeOffset
			// 200 gives bp 255, and that instruction's val starts at 258.
			var	bp = Bcc * ByteCodeSize + ByteCodeOffset;
			BCInterpreter.Command	command = (BCInterpreter.Command)ByteCodeList[bp];
			commandFuncs_[(byte)command](bp);
			return command;
		}

		/// <summary>
		/// The tests run from most to least specific. ArgumentNullException and
		/// ArgumentOutOfRangeException derive from ArgumentException, so they must be checked
		/// before it or they would get its message.
		/// </summary>
		protected override void exceptionHandler(Exception e)
		{
			String errorStr = string.Empty;
			if (e is OverflowException) {
				errorStr = runtimeException("型が扱えない範囲の値が使用されました。\n-9,223,372,036,854,775,808 ～ 9,223,372,036,854,775,807。");
			} else if (e is System.ArgumentNullException) {
				errorStr = runtimeException("スクリプト側で渡された引数が、ランタイム側で要求するオブジェクト型ではありませんでした。");
			} else if (e is System.ArgumentOutOfRangeException) {
				errorStr = runtimeException("配列の範囲を超えました。");
			} else if (e is System.ArgumentException) {
				errorStr = runtimeException("関数の引数の型や数に問題があります。");
			} else if (e is System.DivideByZeroException) {
				errorStr = runtimeException(string.Empty);
			} else if (e is System.NotImplementedException) {
				errorStr = runtimeException("呼び出した関数がスクリプト内及びインポート先又はランタイム側いずれにも見つかりませんでした。");
			} else {
				errorStr = runtimeException("不定のエラーが起きました。\n");
				errorStr += e.Source;
				errorStr += e.StackTrace;
			}
			// The exception's own message is always appended. The text then goes to the callback,
			// if one is set, and is kept in LastErrorStr.
			errorStr = errorStr + "\n" + e.Message;

			if (ExcptionCallback != null) {
				ExcptionCallback(errorStr, e);
			}
			CommonObj.LastErrorStr = errorStr;
		}
		/// <summary>
		/// Logs the instruction just executed and every live stack slot. For a call, it also logs
		/// the name of the called function.
		/// </summary>
		protected override void dump(int curBcc, BCInterpreter.Command command, int preBcc) {
			string callName = string.Empty;
			if (command == BCInterpreter.Command.CommandCall) {
				// The function index is read from the val field of the instruction at preBcc, the
				// same field commandCall passes to commandCallCore.
				long funcIdx = getInt(preBcc * ByteCodeSize + ByteCodeOffset + BCInterpreterV100.VAL_OFFSET);;
				callName = FuncTable[(int)funcIdx].name;
			}
			BCLogOut.writeLine("-[" + curBcc + "]------------------ " + BCInterpreter.getCommandName(command) + " " + callName);

			string[] typeStr = {
				"null  ", "int   ", "float ", "stridx", "object"
			};
			string[] bRefStr = {
				"", " (ref)", " (global)", "(const)"
			};

			// Walks slots 0..CurStackNum-1. typeStr is indexed by the Type byte and bRefStr by
			// BRef, so a type above 4 or a BRef above 3 would index past these arrays.
			for (uint no = 0; no < CommonObj.CurStackNum; no++) {
				var type = CommonObj.Stacks[no].Type;
				var bRef = CommonObj.Stacks[no].BRef;
				if (type == BCInterpreter.Type.TypeStrPtr) {
					string   ts = typeStr[(byte)type];
					int		offset = CommonObj.Stacks[no].I32;
					string   s = getStringFromPtr(CommonObj.Stacks[no].I64);
					int		stringOwnerIdx = BCInterpreter.Stack.getConstStringOwnerIdx(CommonObj.Stacks[no].I64);
					string   ct = BCInterpreter.Stack.isConstantString(CommonObj.Stacks[no].I64) ? "const str" : "ref str";

					BCLogOut.writeLine(no + ":  " + ts + ": " + offset + " [" + s + "] : owner " + stringOwnerIdx + " : "+ ct);
				} else {
					BCLogOut.writeLine(no + ":  " + typeStr[(byte)type] + ": " + (type == BCInterpreter.Type.TypeFloat ? CommonObj.Stacks[no].F64 : CommonObj.Stacks[no].I64) + bRefStr[bRef]);
				}
			}
		}

		/// <summary>
		/// Formats a single slot in the same way dump does and returns the text instead of logging
		/// it.
		/// </summary>
		public override string dumpStack(BCInterpreter.Stack stack, int idx) {
			string res = string.Empty;
			string[] typeStr = {
				"null  ", "int   ", "float ", "stridx", "obj   "
			};
			string[] bRefStr = {
				"", " (ref)", " (global)", "(const)"
			};

			var type = stack.Type;
			var bRef = stack.BRef;
			if (type == BCInterpreter.Type.TypeStrPtr) {
				res = idx + ":  " + typeStr[(byte)type] + ": " + stack.I32 + " [" + getStringFromPtr(stack.I64) + "]" + bRefStr[bRef];
			} else {
				res = idx + ":  " + typeStr[(byte)type] + ": " + (type == BCInterpreter.Type.TypeFloat ? stack.F64 : stack.I64) + bRefStr[bRef];
			}
			return res;
		}

		#region byteCode変換ユーティリティ
		/// <summary>
		/// Reads the 8 bytes at byte position vp as a little-endian long.
		/// </summary>
		private long getInt(int vp) {
			return ByteToValue.toLong(ByteCodeList, vp, ByteToValue.Endian.EndianLittle);
		}
		private double getFloat(int vp) {
			return ByteToValue.toDouble(ByteCodeList, vp, ByteToValue.Endian.EndianLittle);
		}
		/// <summary>
		/// String operands are stored as an encoded long (table type and index), and they are
		/// returned unchanged.
		/// </summary>
		private long getString(int vp) {
			return getInt(vp);
		}
		#endregion

		#region 補助処理

		/// <summary>
		/// スタックトップの値を文字列に変換する
		/// </summary>
		/// <returns>取得した文字列</returns>
		private String convToString(ref Stack stack) {
			// A reference slot is followed to the slot index in I32, recursively. A const string
			// pointer is the exception: it is converted in place, because its pointer already
			// names the string.
			if (stack.IsRef) {
				if (!(stack.IsConst && stack.Type == Type.TypeStrPtr)) {
					return convToString(ref CommonObj.Stacks[stack.I32]);
				}
			}
			switch (stack.Type) {
				case Type.TypeNull:
					return string.Empty;
				case Type.TypeInt:
					return stack.I64.ToString();
				case Type.TypeFloat:
					return stack.F64.ToString();
				case Type.TypeStrPtr:
					return getStringFromPtr(stack.I64);
			}
			return string.Empty;
		}


		/// <summary>
		/// ゼロ除算（0/0以外）
		/// </summary>
		/// <returns>The zero div.</returns>
		/// <param name="v0">V0.</param>
		/// <param name="v1">V1.</param>
		private double calcZeroDiv(double v0, double v1) {
			// 0/0 yields 0, while any other value divided by zero throws DivideByZeroException.
			// For example, 6/0 throws and 0/0 returns 0.
			if (v1 == (double)0) {
				if (v0 == (double)0) {
					return 0;
				}
				throw new DivideByZeroException();
			}
			return v0 / v1;
		}

		/// <summary>
		/// 計算を実施する
		/// </summary>
		private void	calc(int lhp, int rhp, Operator op) {
			// Both operands are resolved through references first. The result is built in
			// tmporaryStack_, and only then are the two operands popped and the result pushed.
			if (CommonObj.Stacks[lhp].IsRef) {
				lhp = getStackIndex(lhp);
			}
			if (CommonObj.Stacks[rhp].IsRef) {
				rhp = getStackIndex(rhp);
			}

			Type ltype = CommonObj.Stacks[lhp].Type;
			Type rtype = CommonObj.Stacks[rhp].Type;
			if (ltype == Type.TypeFloat) {
				if (rtype == Type.TypeFloat) {
					calcFloatFloat(CommonObj.Stacks[lhp].F64, CommonObj.Stacks[rhp].F64, op, ref tmporaryStack_);
				} else if (rtype == Type.TypeInt) {
					calcFloatInt(CommonObj.Stacks[lhp].F64, CommonObj.Stacks[rhp].I64, op, ref tmporaryStack_);
				} else {
					// On a type error the method returns before popStack, so both operands stay on
					// the stack.
					exception("calc", "右辺が数値以外であるため演算できませんでした。type = " + CommonObj.Stacks[rhp].Type + ", val = " + getStringFromPtr(CommonObj.Stacks[rhp].Strptr));
					return;
				}
			} else if (ltype == Type.TypeInt) {
				if (rtype == Type.TypeFloat) {
					calcIntFloat(CommonObj.Stacks[lhp].I64, CommonObj.Stacks[rhp].F64, op, ref tmporaryStack_);
				} else if (rtype == Type.TypeInt) {
					calcIntInt(CommonObj.Stacks[lhp].I64, CommonObj.Stacks[rhp].I64, op, ref tmporaryStack_);
				} else {
					exception("calc", "右辺が数値以外であるため演算できませんでした。type = " + CommonObj.Stacks[rhp].Type + ", val = " + getStringFromPtr(CommonObj.Stacks[rhp].Strptr));
					return;
				}
			} else {
				exception("calc", "左辺が数値以外であるため演算できませんでした。type = " + CommonObj.Stacks[lhp].Type);
				return;
			}
			popStack(2);
			pushStack(ref tmporaryStack_);
			return;
	   }
		/// <summary>
		/// Every pair of a float and a number gives a float. An int operand is widened to double,
		/// so 1.5 + 2 gives 3.5.
		/// </summary>
		private void calcFloatFloat(double v0, double v1, Operator op, ref Stack res) {
			res.Type = Type.TypeFloat;
			switch (op) {
				case Operator.OperatorPlus:
					res.F64 = v0 + v1;
					return;
				case Operator.OperatorSub:
					res.F64 = v0 - v1;
					return;
				case Operator.OperatorMult:
					res.F64 = v0 * v1;
					return;
				case Operator.OperatorDiv:
					res.F64 = calcZeroDiv(v0, v1);
					return;
			}
			return;
		}
		private void calcFloatInt(double v0, long v1, Operator op, ref Stack res) {
			res.Type = Type.TypeFloat;
			switch (op) {
				case Operator.OperatorPlus:
					res.F64 = v0 + v1;
					break;
				case Operator.OperatorSub:
					res.F64 = v0 - v1;
					break;
				case Operator.OperatorMult:
					res.F64 = v0 * v1;
					break;
				case Operator.OperatorDiv:
					res.F64 = calcZeroDiv(v0, v1);
					break;
			}
		}
		private void calcIntFloat(long v0, double v1, Operator op, ref Stack res) {
			res.Type = Type.TypeFloat;
			switch (op) {
				case Operator.OperatorPlus:
					res.F64 = v0 + v1;
					break;
				case Operator.OperatorSub:
					res.F64 = v0 - v1;
					break;
				case Operator.OperatorMult:
					res.F64 = v0 * v1;
					break;
				case Operator.OperatorDiv:
					res.F64 = calcZeroDiv(v0, v1);
					break;
			}
		}
		private void calcIntInt(long v0, long v1, Operator op, ref Stack res) {
			res.Type = Type.TypeInt;
			switch (op) {
				case Operator.OperatorPlus:
					res.I64 = v0 + v1;
					break;
				case Operator.OperatorSub:
					res.I64 = v0 - v1;
					break;
				case Operator.OperatorMult:
					res.I64 = v0 * v1;
					break;
				case Operator.OperatorDiv:
					// Division of two ints always gives a float: 7/2 gives 3.5, and 6/3 gives the
					// float 2.
					res.Type = Type.TypeFloat;
					res.F64 = calcZeroDiv(v0, v1);
					break;
			}
		}
		/// <summary>
		/// Strings equal only other strings, compared by their text. Ints and floats are compared
		/// as doubles, so 2 == 2.0 is true. Null and object operands are never equal, not even null
		/// to null.
		/// </summary>
		private bool	compareEqStack(ref Stack l, ref Stack r) {
			// 参照タイプ以外が文字列だったら不一致
			if (l.Type == Type.TypeStrPtr && r.Type != Type.TypeStrPtr) {
				return false;
			}
			if (l.Type != Type.TypeStrPtr && r.Type == Type.TypeStrPtr) {
				return false;
			}

			// ここまで来ると、文字列型同士の比較
			if (l.Type == Type.TypeStrPtr && r.Type == Type.TypeStrPtr) {
				return getStringFromPtr(l.I64) == getStringFromPtr(r.I64);
			}

			// ここから下は数値型同士の比較
			if (l.Type == Type.TypeInt) {
				if (r.Type == Type.TypeInt) {
					return (l.I64 == r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return ((double)l.I64 == r.F64);
				}
			}
			if (l.Type == Type.TypeFloat) {
				if (r.Type == Type.TypeInt) {
					return (l.F64 == (double)r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return (l.F64 == r.F64);
				}
			}

			// 残りはnull,objectであり、どれもiはtrue定義ではない
			return false;
		}

		/// <summary>
		/// Strict less-than, defined only for pairs of ints and floats. Any string, null or object
		/// operand gives false.
		/// </summary>
		private bool	compareLLStack(ref Stack l, ref Stack r) {
			// 文字列が引数にあったら不成立
			if (l.Type == Type.TypeStrPtr || r.Type == Type.TypeStrPtr) {
				return false;
			}

			// ここから下は数値型同士の比較
			if (l.Type == Type.TypeInt) {
				if (r.Type == Type.TypeInt) {
					return (l.I64 < r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return ((double)l.I64 < r.F64);
				}
			}
			if (l.Type == Type.TypeFloat) {
				if (r.Type == Type.TypeInt) {
					return (l.F64 < (double)r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return (l.F64 < r.F64);
				}
			}

			// 残りはnull,文字列,objectであり、どれもiはtrue定義ではない
			return false;
		}
		/// <summary>
		/// Same rules as compareLLStack, but with less-or-equal.
		/// </summary>
		private bool	compareLEStack(ref Stack l, ref Stack r) {
			// 文字列が引数にあったら不成立
			if (l.Type == Type.TypeStrPtr || r.Type == Type.TypeStrPtr) {
				return false;
			}

			// ここから下は数値型同士の比較
			if (l.Type == Type.TypeInt) {
				if (r.Type == Type.TypeInt) {
					return (l.I64 <= r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return ((double)l.I64 <= r.F64);
				}
			}
			if (l.Type == Type.TypeFloat) {
				if (r.Type == Type.TypeInt) {
					return (l.F64 <= (double)r.I64);
				}
				if (r.Type == Type.TypeFloat) {
					return (l.F64 <= r.F64);
				}
			}

			// 残りはnull,文字列,objectであり、どれもiはtrue定義ではない
			return false;
		}

		#endregion

		#region 処理群
		void	commandNop(int bp) { return; }
		/// <summary>
		/// Pushes the operand held in the instruction. Its byte layout follows the ByteCode struct.
		/// </summary>
		void	commandPush(int bp)	{
			int		vp = bp + VAL_OFFSET;

			byte	bRef = ByteCodeList[bp+REF_OFFSET];
			Type	type = (Type)ByteCodeList[bp+TYPE_OFFSET];
			switch ((Type)type) {
				default :
					exception("commandPush", "push出来ない型が指定されました。( type = " + ByteCodeList[bp+TYPE_OFFSET] + " )");
					break;
				case Type.TypeInt :
					long	val = 0;
					// A Local bRef means val is a literal. Any other bRef means val is an index
					// that convByteCodeStackIndex maps to a stack slot, and it is pushed with that
					// bRef kept.
					if (bRef == (byte)Stack.TableType.Local) {
						val = getInt(vp);
					} else {
						val = convByteCodeStackIndex((int)getInt(vp), bRef);
					}
					pushStack(val, (byte)bRef, BCInterpreter.Type.TypeInt);
					break;
				case Type.TypeFloat :
					pushStackF(getFloat(vp), bRef);
					break;
				case Type.TypeStrPtr :
					// throughput向上のため、文字列は値で扱わず文字列リストのIndexで扱う
					long val2 = getString(vp);
					// The encoded index is validated before use. It is then rebuilt with this
					// instance's OwnerIdx, so the pushed pointer names this script's tables.
					if (!isExistString(val2)) {
						// 境界外アクセス
						exception("commandPush", "インデックス範囲外の文字列を指定しました。" +
							"\n  constString.Count : " + System.Linq.Enumerable.Count(ConstStringTable) +
							"\n  refString.Count   : " + System.Linq.Enumerable.Count(CommonObj.RefStrings) +
							"\n  table type        : " + Stack.getTableType(val2).ToString() +
							"\n  idx               : " + Stack.getStringIdx(val2).ToString());
						return;
					}
					pushStack(Stack.createStringPtr(Stack.getTableType(val2), OwnerIdx, Stack.getStringIdx(val2)), 0, BCInterpreter.Type.TypeStrPtr);
					break;
			}
		}
		void	commandPop(int bp) {
			// val holds the number of slots to pop.
			int		num  = (int)getInt(bp + VAL_OFFSET);
			popStack(num);
		}

		void	commandAssign(int bp) {
			// 左辺は変数を示しているはずなので、そのスタック番号を取得
			int		l	= CommonObj.CurStackNum - 1;
			int		r	= CommonObj.CurStackNum - 2;

			// 左辺を変数代入と思われる定数にしようとしていたら終了
			if (CommonObj.Stacks[r].IsConst) {
				exception("commandAssign", "const定義された変数に代入しようとしました。");
				return;
			}

			// 右辺値はスタック上最上段
			if (CommonObj.Stacks[r].IsRef == false)	{
				exception("commandAssign", "代入する左辺が変数ではありません。");
				return;
			}
			// From here on, r is the slot the reference points at. l is the source's own slot, or
			// its referenced slot if the source is a reference.
			r = CommonObj.Stacks[r].I32;
			l = CommonObj.Stacks[l].IsRef ? CommonObj.Stacks[l].I32 : l;

			// srcが文字列だったら ref +1
			if (CommonObj.Stacks[l].Type == Type.TypeStrPtr) { addRefString(CommonObj.Stacks[l].Strptr); }
			// 左辺が文字列だったら ref - 1
			if (CommonObj.Stacks[r].Type == Type.TypeStrPtr) { releaseRefString(CommonObj.Stacks[r].Strptr); }

			// 代入 CommonObj.Stacks[r] 　<- CommonObj.Stacks[l]
			CommonObj.Stacks[r] = CommonObj.Stacks[l];

			// 定数への代入の場合は、const指定を外しておく
			if (CommonObj.Stacks[r].IsConst) {
				CommonObj.Stacks[r].BRef = 0;
			}

			// Both the target reference and the value are removed; nothing is left as the
			// expression result.
			popStack(2);
			return;
		}

		void	commandReturn(int bp) {

			// スタック値を取得
			int		sidx	= CommonObj.CurStackNum - 1;

			// 戻り値代入先
			int		ridx  = CommonObj.CurStackStartIdx + ArgNumOffset;
			// For example, with CurStackStartIdx 20, the argument count is read from slot 17. With
			// 2 arguments, the return slot is 20 - 3 - 2 - 1 = 14, below both arguments.
			int		args  = CommonObj.Stacks[ridx].I32;
			ridx = CommonObj.CurStackStartIdx + ArgNumOffset - args - 1;

			// 引数ポインタの解決
			sidx = CommonObj.Stacks[sidx].IsRef ? CommonObj.Stacks[sidx].I32 : sidx;

			// srcが文字列だったら ref +1
			if (CommonObj.Stacks[sidx].Type == Type.TypeStrPtr) {
				addRefString(CommonObj.Stacks[sidx].Strptr);
			}

			// 代入
			CommonObj.Stacks[ridx] = CommonObj.Stacks[sidx];

			// retに const が継承されていたらオーバーライドしておく
			// 左辺値に代入される場合があるため
			if (CommonObj.Stacks[ridx].IsConst) {
				CommonObj.Stacks[ridx].BRef = 0;
			}

			// Only the return value is popped. Leaving the frame and jumping back is done by
			// commandRet.
			popStack(1);
		}
		void	commandAdd(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// The slot pushed first (second from the top) is the left operand. For example, with
			// [10, 3] on the stack, Sub gives 10 - 3 = 7.
			calc(rp, lp, Operator.OperatorPlus);
		}
		void	commandSub(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			calc(rp, lp, Operator.OperatorSub);
		}
		void	commandMult(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			calc(rp, lp, Operator.OperatorMult);
		}
		void	commandDiv(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			calc(rp, lp, Operator.OperatorDiv);
		}
		/// <summary>
		/// Both operands are converted through convToString, references included, before they are
		/// popped. So int 1 and string "x" join to "1x".
		/// </summary>
		void	commandCat(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 加算する前に文字列に変換
			string	l = convToString(ref CommonObj.Stacks[rp]);
			string	r = convToString(ref CommonObj.Stacks[lp]);

			popStack(2);
			pushStack(l + r, -1L);
		}

		/// <summary>
		/// Pushes int 1 or 0. Neq pushes the opposite, so null != null gives 1.
		/// </summary>
		void	commandEq(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			int		res = compareEqStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 1 : 0;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}
		void	commandNeq(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			int		res = compareEqStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 0 : 1;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}
		/// <summary>
		/// LL pushes 1 when left &lt; right. GL is the negation of LE (left &gt; right), and GE is
		/// the negation of LL (left &gt;= right).
		/// </summary>
		void	commandLL(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			int		res = compareLLStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 1 : 0;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}
		void	commandLE(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			int		res = compareLEStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 1 : 0;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}
		void	commandGL(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			// Because the comparisons return false for string, null or object operands, GL and GE
			// push 1 whenever such an operand is involved.
			int		res = compareLEStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 0 : 1;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}
		void	commandGE(int bp) {
			int		lp = CommonObj.CurStackNum - 1;
			int		rp = CommonObj.CurStackNum - 2;

			// 変数へのポインタの解決
			rp = CommonObj.Stacks[rp].IsRef ? getStackIndex(rp) : rp;
			lp = CommonObj.Stacks[lp].IsRef ? getStackIndex(lp) : lp;

			int		res = compareLLStack(ref CommonObj.Stacks[rp], ref CommonObj.Stacks[lp]) ? 0 : 1;

			popStack(2);
			pushStack((long)res, 0, BCInterpreter.Type.TypeInt);
		}

		/// <summary>
		/// Jumps to val when the condition is empty or zero. Like all jumps here, it stores the
		/// target minus one in Bcc. The condition is popped either way.
		/// </summary>
		void	commandIf(int bp) {
			int		op = CommonObj.CurStackNum - 1;
			if (isNullStack(op) == 0) {
				int		args = (int)getInt(bp+VAL_OFFSET);
				Bcc = args - 1;
			}
			popStack(1);
		}
		/// <summary>
		/// The reverse of commandIf: jumps when the condition is non-empty or non-zero.
		/// </summary>
		void commandUnless(int bp) {
			int		op = CommonObj.CurStackNum - 1;
			if (isNullStack(op) != 0) {
				int		args = (int)getInt(bp + VAL_OFFSET);
				Bcc = args - 1;
			}
			popStack(1);
		}

		/// <summary>
		/// A non-empty top value is turned into text (a string, or the int's digits). Its CRC32 is
		/// then combined with the instruction's val to look up a jump target.
		/// </summary>
		void commandJumpTo(int bp) {
			int op = CommonObj.CurStackNum - 1;
			if (CommonObj.Stacks[op].IsRef)
			{
				op = getStackIndex(op);
			}
			if (isNullStack(op) != 0) {
				string val = string.Empty;
				if (CommonObj.Stacks[op].Type == Type.TypeStrPtr) {
					val = getStringFromPtr(CommonObj.Stacks[op].Strptr);
				} else {
					var num = CommonObj.Stacks[op].I64;
					val = num.ToString();
				}

				uint strCrc = PMath.CRC32.compute(val, 0xffffffff);
				// as uint.
				uint dest = (uint)getInt(bp + VAL_OFFSET);

				// as ulong
				ulong crc = ((ulong)dest) << 32 | (ulong)strCrc;

				// An unknown key falls through to the next instruction. The value is popped in
				// every case.
				if (JumpToBccDict.ContainsKey(crc)) {
					Bcc = JumpToBccDict[crc] - 1;
				}
			}
			popStack(1);
		}

		void	commandCall(int bp)	{
			// val holds the index into FuncTable; commandCallCore performs the call itself.
			int		func = (int)getInt(bp + VAL_OFFSET);
			commandCallCore(func);
		}
		void	commandRet(int bp)	{
			// Reads the two caller slots just below the frame. With CurStackStartIdx 20, Bcc is
			// restored from slot 19 and the previous start index from slot 18.
			int		sidx = CommonObj.CurStackStartIdx - 2;
			int		nidx = CommonObj.CurStackStartIdx - 1;

			// 呼び出し前の戻り先に飛ぶ
			Bcc = CommonObj.Stacks[nidx].I32;
			CommonObj.CurStackStartIdx = CommonObj.Stacks[sidx].I32;
		}
		/// <summary>
		/// Only sets Finish; no stack slot is touched.
		/// </summary>
		void	commandExit(int bp) { 	Finish = true; }
		void	commandJump(int bp) { Bcc = (int)getInt(bp + VAL_OFFSET) - 1; }

		/// <summary>
		/// Indexed by command byte, so every command byte must be below 26. All 26 entries are
		/// filled by createCommandHandlerList.
		/// </summary>
		CommandFunc[]	commandFuncs_	= new CommandFunc[26];

		/// <summary>
		/// Scratch result for calc, reused by every arithmetic instruction and pushed through
		/// pushStack.
		/// </summary>
		Stack			tmporaryStack_	= new Stack();

		delegate void	CommandFunc(int p);
		#endregion

		#region  last command
		/// <summary>
		/// Byte positions inside an instruction, matching the FieldOffset values of ByteCode.
		/// </summary>
		const int	TYPE_OFFSET	= 1;
		const int	REF_OFFSET	= 2;
		const int	VAL_OFFSET	= 3;

		/// <summary>
		/// Pushes a call argument. Literals are pushed as they are. For variables, the value is
		/// copied and marked Local, so the callee does not write through to the caller's slot.
		/// </summary>
		void	commandPushArg(int bp) {
			int		vp		= bp + VAL_OFFSET;

			byte	bRef	= ByteCodeList[bp+REF_OFFSET];
			Type	type	= (Type)ByteCodeList[bp+TYPE_OFFSET];
			int		src	  = 0;
			int		val	 = (int)getInt(vp);
			switch (type) {
				default :
					exception("commandPushArg", "push出来ない型が指定されました。( type = " + ByteCodeList[bp+TYPE_OFFSET] + " )");
					break;
				case Type.TypeStrPtr :
					// For a string variable, val is relative to the frame start. If that slot is
					// itself a reference, the referenced slot index is pushed; otherwise the
					// slot's own index is pushed. Either way the bRef is kept.
					if (bRef != (byte)Stack.TableType.Local) {
						// 変数のポインタ位置を探る。最初の arg の位置から、 indexを参照する
						src = CommonObj.CurStackStartIdx + val;

						// 変数は必ずscriptに見えるので、コピーすることによる文字列管理のデメリットは無い
						// 文字列リテラルが渡されていたら、その先のindexで処理する
						if (CommonObj.Stacks[src].IsRef) {
							// 変数参照
							pushStack((long)(CommonObj.Stacks[src].I32), bRef, Type.TypeStrPtr);
						} else {
							// 文字列リテラル参照
							pushStack((long)(src), bRef, Type.TypeStrPtr);
						}
					} else {
						// 文字列リテラルの読み込みとして送る
						long val2 = (long)getString(vp);
						// A literal string is pushed as a const-table pointer owned by this
						// instance.
						long src2 = Stack.createStringPtr(Stack.TableType.Const, OwnerIdx, Stack.getStringIdx(val2));
						pushStack(src2, (byte)Stack.TableType.Local, Type.TypeStrPtr);
					}
					break;
				case Type.TypeInt :
					if (bRef == (byte)Stack.TableType.Local) {
						// リテラル値が指定されている場合
						pushStack(getInt(vp), (byte)Stack.TableType.Local, BCInterpreter.Type.TypeInt);
						// 特別な参照は無い
					} else {
						// 変数のポインタ or 即値の位置を探る。
						// - コールスタックに乗る変数は、最初の arg の位置から、 indexを参照する

						// とりあえず変数参照をevaluateする
						if (bRef == (byte)1) {
							// CurStackStartIdx(BP) はスタックが確保されていることが前提
							src = CommonObj.CurStackStartIdx + val;
						} else {
							src = convByteCodeStackIndex(val, bRef);
						}

						// The pushed type comes from the source slot, so this branch also copies
						// strings and objects held in variables, not only ints.
						type = CommonObj.Stacks[src].Type;
						if (type != Type.TypeFloat) {
							long src2 = CommonObj.Stacks[src].Strptr;
							// A string from the reference table gains one count, because the copy
							// now holds it too.
							if ( type == Type.TypeStrPtr && Stack.getTableType((long)src2) == Stack.TableType.Reference) {
								// referenceのstackStringの場合は参照位置の物にインクリメント
								CommonObj.RefStrings[Stack.getStringIdx(src2)].addRef();
							}
							long val2   = CommonObj.Stacks[src].I64;
							Type type2  = type;
							Stack.TableType	bRef2 = Stack.TableType.Local;
							pushStack(val2, (byte)bRef2, type2);
						} else {
							pushStackF(CommonObj.Stacks[src].F64, 0);
						}
					}
					break;
				case Type.TypeFloat :
					pushStackF(getFloat(vp), 0);
					break;
			}
			return;
		}

		/// <summary>
		/// メッセージレンダリング
		/// </summary>
		/// <param name="bp">Bp.</param>
		void	commandMessage(int bp) {
			if (CommonObj.MessageLocalizer == null) {
				return;
			}
			int		vp = bp + VAL_OFFSET;

			long val = (long)getString(vp);
			if (!isExistString(val)) {
				// 境界外アクセス
				exception("commandPush", "インデックス範囲外の文字列を指定しました。" +
					"\n  constString.Count : " + System.Linq.Enumerable.Count(ConstStringTable) +
					"\n  refString.Count   : " + System.Linq.Enumerable.Count(CommonObj.RefStrings) +
					"\n  table type        : " + Stack.getTableType(val).ToString() +
					"\n  idx               : " + Stack.getStringIdx(val).ToString());
				return;
			}
			// The enumerator from the localizer, keyed by this script's name and the string index,
			// is stored for later use.
			renderMessageEnumerator_ = CommonObj.MessageLocalizer.procedureMessage(ScriptName, Stack.getStringIdx(val));
			return;
		}
		/// <summary>
		/// 指定したスタック番号の値が空かどうかを判定
		/// </summary>
		/// <returns>The null stack.</returns>
		/// <param name="stackIndex">Stack index.</param>
		private long	isNullStack(int stackIndex) {
			// 引数取得を先に処理
			stackIndex = CommonObj.Stacks[stackIndex].IsRef ? CommonObj.Stacks[stackIndex].I32 : stackIndex;
			switch (CommonObj.Stacks[stackIndex].Type) {
				case Type.TypeStrPtr:
					return getStringFromPtr(CommonObj.Stacks[stackIndex].Strptr).Length == 0 ? 0 : 1;
				case Type.TypeInt:
					return CommonObj.Stacks[stackIndex].I64 == 0 ? 0 : 1 ;
				case Type.TypeFloat:
					return CommonObj.Stacks[stackIndex].F64 == 0.0 ? 0 : 1 ;
				case Type.TypeObj:
					return CommonObj.Stacks[stackIndex].Obj == null ? 0 : 1;
				default :
				break;
			}
			return (int)0;
		}

		#endregion
	}
}
