/*
 * Implements the shared core of a stack-based byte-code interpreter for script units. It provides
 * a tagged value cell (Stack), string pointers packed into a long, reference-counted runtime
 * strings, and a dispatch loop that asks a subclass for each next command. The public importLink
 * of the main unit shares one Common object (value stack, function dictionary, global and constant
 * name tables) with every imported unit; each import is cloned, linked recursively, and then run
 * in dependency order to initialise it. Calls go through commandCallCore: script functions push a
 * two-value frame and jump, and all other functions go to callOuterFunction, which tries the host
 * FunctionCallMediator first and then a function in another linked unit. callFromOuter lets the
 * host call one function: it pushes a return slot, the arguments and their count, runs play, and
 * reads the result back.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Kite
{
    public abstract class BCInterpreter
    {
        // ScriptDataHeaderBase: スクリプトファイルの先頭を成すヘッダのシリアライズ処理を担う
        public class ScriptDataHeaderBase
        {
            public const int MAGIC_NUMBER = 0x20a5f7e;
            public int magic;
            public int size;
            public int version;

            public ScriptDataHeaderBase()
            {}
            public static int Size => 4 * 3;    // int型3つ

            public static bool isCorrect(byte[] byteData, int offset)
            {
                if (byteData.Length < 4) {
                    return false;
                }
                int magic = BitConverter.ToInt32(byteData, offset);
                return magic == MAGIC_NUMBER;
            }
            public static int getSize(byte[] byteData, int offset)
            {
                if (!isCorrect(byteData, offset)) {
                    return -1;
                }
                // The size field follows the magic four bytes later; a -1 from above means the
                // magic did not match, not that the size is -1.
                offset += 4;
                return BitConverter.ToInt32(byteData, offset);
            }
            public static int getVersion(byte[] byteData, int offset)
            {
                if (!isCorrect(byteData, offset)) {
                    return -1;
                }
                offset += 8;  // int型を2つぶんシーク(magic, size)
                return BitConverter.ToInt32(byteData, offset);
            }

            /// <summary>
            /// All three fields are filled only after the magic check passes; on failure they keep
            /// their previous values and false is returned.
            /// </summary>
            public virtual bool toHeader(byte[] byteData, int offset)
            {
                if (!isCorrect(byteData, offset)) {
                    return false;
                }
                magic = BitConverter.ToInt32(byteData, offset);
                size = getSize(byteData, offset);
                version = getVersion(byteData, offset);
                return true;
            }
        }

        // 定数変数: 値、文字列アドレス・ファンクションアドレスなどを格納
        [StructLayout(LayoutKind.Explicit)]
        public struct Stack
        {
            // 値 （8バイト）

            [FieldOffset(0)] long i64_;
            /// <summary>
            /// i64_, ui64_ and f64_ share offset 0, so they are three views of the same eight
            /// bytes: writing F64 and then reading I64 yields the raw IEEE-754 bits, not a
            /// converted number.
            /// </summary>
            [FieldOffset(0)] ulong ui64_;
            [FieldOffset(0)] double f64_;

            /// <summary>
            /// Type and reference kind follow the value bytes; obj_ starts at 16, so the managed
            /// reference never overlaps the numeric fields, as explicit layout requires.
            /// </summary>
            [FieldOffset(8)] Type type_;     // Type型は1バイト
            [FieldOffset(9)] byte bRef_;     // byte型は1バイト

            [FieldOffset(16)] object obj_;  // objectは参照型なので8バイト

            public long I64 {  get
                {   return i64_; }   set
                {   i64_ = value; }
            }
            /// <summary>
            /// Reading keeps only the low 32 bits of i64_ (0x1_0000_0005 reads as 5); writing
            /// sign-extends, so setting I32 to -1 stores -1 in all 64 bits.
            /// </summary>
            public int I32 {  get
                {   return (int)i64_; }   set
                {   i64_ = value; }
            }
            public ulong Ui64 {  get
                {   return ui64_; }   set
                {   ui64_ = value; }
            }
            public double F64 {  get
                {   return f64_; }   set
                {   f64_ = (double)value; }
            }
            /// <summary>
            /// A string pointer uses the same bits as I64; its layout is the one built by
            /// createStringPtr.
            /// </summary>
            public long Strptr {  get
                {   return i64_; }   set
                {   i64_ = value; }
            }
            /// <summary>
            /// Owner index of the unit whose constant string table the stored pointer refers to,
            /// decoded by getConstStringOwnerIdx.
            /// </summary>
            public short CSOwnIdx {  get
                {   return getConstStringOwnerIdx(i64_); }
            }


            // 型情報
            public Type Type {  get
                {   return type_; }  set
                {   type_ = value; }
            }

            // 値が参照を表してるか
            public byte BRef {  get
                {   return bRef_; }  set
                {   bRef_ = value; }
            }
            /// <summary>
            /// True for every non-zero BRef, so REF_REFER, REF_ABS and REF_CONST all count as
            /// references; callOuterFunction relies on this to follow such slots to the stack index
            /// held in I32.
            /// </summary>
            public bool IsRef {  get
                {
                    return 0 != bRef_;
                }
            }

            // 値がconstを表してるか
            public bool IsConst {  get
                {
                    // Only REF_CONST (3) counts as const; local and global references do not.
                    return 3 == bRef_;
                }
            }

            /// <summary>
            /// Tests the table-type bits of the stored value whatever Type says, so the answer only
            /// describes a string when the slot is TypeStrPtr.
            /// </summary>
            public bool isConstString()
            {
                return isConstantString(i64_);
            }

            // ネイティブなオブジェクト格納用
            public object Obj {  get
                {   return obj_; }  set
                {   obj_ = value; }
            }

            // 文字列の種類
            public enum TableType
            {
                /// <summary>
                /// Local shares the value 0 with Const, so a pointer carrying Local in its top bits
                /// decodes as Const and passes isConstantString.
                /// </summary>
                Const     = 0,
                Reference = 1,  // 動的に生成される文字列
                Message   = 2,  // メッセージへの参照
                Local     = 0,  // V100: バイトコード上の即値（bRef 0）
            }

            // -- 文字列は簡単には扱えないので、関数を用意
            // TableType, OwnerIdx, IndexInTable が与えられた時、
            // それを整数にしたものを返す。
            // 下位32bit にIndexInTable, 32~48bit が OwnerIdx, 48~64bit がTableType 準備した
            // 理由は、そのように分割しておくと、比較・和などの演算を簡単に定義できる。
            public static long createStringPtr(TableType tableType, int ownerIdx, int idx)
            {
                // Example: Reference (1), owner 2, index 5 gives 0x0001_0002_0000_0005;
                // getTableType, getConstStringOwnerIdx and getStringIdx give back 1, 2 and 5.
                return ((long)tableType << 48) | ((long)ownerIdx << 32) | (long)idx;
            }
            // 文字列アドレス が 定数文字列を指しているかを返す関数
            public static bool isConstantString(long strptr)
            {
                // Only the top 16 bits are tested; both Const and Local are 0 there.
                return (strptr >> 48) == 0;
            }
            // 文字列アドレス から TableType (const or refer) をゲットする関数
            public static TableType getTableType(long strptr)
            {
                // Shifting right by 48 leaves only the table-type field for pointers built by
                // createStringPtr from non-negative inputs.
                return (TableType)(int)(strptr >> 48);
            }
            // 文字列アドレス から IndexInTable をゲットする関数
            // const であれば constStringTableでのIndex
            // refer   であれば refStringTableでのIndex
            public static int getStringIdx(long strptr)
            {
                // The cast keeps the low 32 bits, which is the IndexInTable field.
                return (int)(strptr);
            }
            // 文字列アドレス から ConstStringTable を所有する Unit クラスのIndexをゲットする関数
            public static short getConstStringOwnerIdx(long strptr)
            {
                // Masks with 0xFF, so only the low 8 bits of the 16-bit owner field come back: an
                // owner of 0x102 decodes as 2.
                return (short)((strptr >> 32) & (0x000000FF));
            }
        }

        // 参照文字列
        public sealed class RefString
        {
            /// <summary>
            /// Holds a runtime string shared by every stack slot whose pointer names its index in
            /// Common.RefStrings. refCount_ counts those slots, and releaseRefString puts the index
            /// on the free list when the count reaches 0.
            /// </summary>
            private string str_;
            private int refCount_;

            public RefString()
            {
                str_ = null;
                refCount_ = 0;
            }
            public string Str
            {  get
                {   return str_; }   set
                {   str_ = value; }
            }
            public int RefCount
            {  get
                {   return refCount_; }
            }

            /// <summary>
            /// Both addRef and release return the count after the change; releaseRefString uses
            /// that result to detect the last release.
            /// </summary>
            public int addRef()
            {
                return ++refCount_;
            }
            public int release()
            {
                return --refCount_;
            }
        }

        /// <summary>
        /// Holds one entry of a unit's function table. bInScript marks functions whose body is byte
        /// code in this unit, bcc is the entry position in that code, and argc is the required
        /// argument count, which commandCallCore checks against the count pushed by the caller.
        /// </summary>
        public struct FunctionDefine
        {
            public bool     bInScript;
            public string   name;
            public int      bcc;
            public byte     argc;

            public FunctionDefine(bool bInScript, string name, int bcc, byte argc) {
                this.bInScript = bInScript;
                this.name      = name;
                this.bcc       = bcc;
                this.argc      = argc;
            }

            /// <summary>
            /// Static, so one value is shared by every FunctionDefine and every interpreter.
            /// </summary>
            public static int outScriptFunctionBcc_g = -1;
        }

        /// <summary>
        /// Holds one entry of the shared Common.FuncDict. OwnerIdx is the defining unit's position
        /// in Common.ImportObjList and Bcc is the entry position in that unit's byte code;
        /// callOuterScriptFunction uses both to start the function in the owning unit.
        /// </summary>
        public sealed class FunctionInfo
        {
            private string funcName_;
            private int ownerIdx_;
            private int bcc_;

            public FunctionInfo()
            {}

            public string FuncName
            {  get
                {   return funcName_; }   set
                {   funcName_ = value; }
            }
            public int OwnerIdx
            {  get
                {   return ownerIdx_; }   set
                {   ownerIdx_ = value; }
            }
            public int Bcc
            {  get
                {   return bcc_; }   set
                {   bcc_ = value; }
            }
        }

        /// <summary>
        /// Maps byte-code positions to source lines; runtimeException treats consecutive entries as
        /// ranges, so the lookup only finds the right line when byteCodeIdx ascends.
        /// </summary>
        public class LineTableData
        {
            public short byteCodeIdx;
            public short scriptLine;
            public LineTableData()
            {}
        }

        // Command: 命令番号
        public enum Command : byte {
            /// <summary>
            /// Null and CommandNop share 0, so dispatch, which treats a returned Null as an error,
            /// also stops with StateError when dispatchCommand returns CommandNop.
            /// </summary>
            Null = 0,
            CommandNop       = 0,   // V100 の実行表での名前

            CommandPush      = 1,
            CommandPop       = 2,
            CommandPushArg   = 3,
            CommandAssign    = 4,
            CommandReturn    = 5,

            CommandAdd       = 6,
            CommandSub       = 7,
            CommandMult      = 8,
            CommandDiv       = 9,
            CommandCat       = 10,

            CommandEq        = 11,
            CommandNeq       = 12,
            CommandLL        = 13,
            CommandLE        = 14,
            CommandGL        = 15,
            CommandGE        = 16,

            CommandIf        = 17,

            CommandCall      = 18,
            CommandRet       = 19,

            CommandExit      = 20,

            CommandJump      = 21,
            CommandLabel     = 22,
            /// <summary>
            /// CommandLabel and CommandMSet share 22, so getCommandName returns label for either
            /// one.
            /// </summary>
            CommandMSet      = 22,  // V100 ではラベル位置は何もしない

            CommandMessage   = 23,
            CommandUnless    = 24,

            CommandJumpTo    = 25,

            /// <summary>
            /// Max is one past the last command value and has no entry in commandNames_g.
            /// </summary>
            Max              = 26,
        }


        // bcKVS アセンブラで使う命令群
        private static Dictionary<Command, string> commandNames_g = new Dictionary<Command, string>()
        {
            {Command.CommandPush   , "push"},
            {Command.CommandPop    , "pop"},
            {Command.CommandPushArg, "push_arg"},
            {Command.CommandAssign , "assign"},
            {Command.CommandReturn , "return"},
            {Command.CommandAdd    , "add"},
            {Command.CommandSub    , "sub"},
            {Command.CommandMult   , "mult"},
            {Command.CommandDiv    , "div"},
            {Command.CommandCat    , "cat"},
            {Command.CommandEq     , "eq"},
            {Command.CommandNeq    , "neq"},
            {Command.CommandLL     , "ll"},
            {Command.CommandLE     , "le"},
            {Command.CommandGL     , "gl"},
            {Command.CommandGE     , "ge"},
            {Command.CommandIf     , "if"},
            {Command.CommandCall   , "call"},
            {Command.CommandRet    , "ret"},
            {Command.CommandExit   , "exit"},
            {Command.CommandJump   , "jump"},
            {Command.CommandLabel  , "label"},
            {Command.CommandMessage, "message"},
            {Command.CommandUnless , "unless"},
            {Command.CommandJumpTo, "jumpto"},
        };

        /// <summary>
        /// Looks up the assembler mnemonic. Values not in commandNames_g (Null or CommandNop, Max,
        /// anything out of range) yield unknown.
        /// </summary>
        public static string getCommandName(Command command)
        {
            if ((null == commandNames_g) || (!commandNames_g.ContainsKey(command))) {
                return "unknown";
            }

            return commandNames_g[command];
        }

        // Type: 変数の型タイプ
        public enum Type : byte {
            /// <summary>
            /// Stored in Stack.Type to tell which overlapping field of a slot is valid: I64 for
            /// TypeInt, F64 for TypeFloat, a packed pointer for TypeStrPtr, Obj for TypeObj.
            /// </summary>
            TypeNull = 0,
            TypeInt,
            TypeFloat,
            TypeStrPtr,
            TypeObj,
        }

        /// <summary>
        /// These are the values of Stack.BRef. convByteCodeStackIndex turns a byte-code operand
        /// into a stack index by kind: a local is relative to the frame start, a global goes
        /// through GlobalValLinkList, and a constant goes through ConstValLinkList above the global
        /// block.
        /// </summary>
        public const byte REF_IMMEDIATE = 0;    // 値
        public const byte REF_REFER     = 1;    // ローカル変数
        public const byte REF_ABS       = 2;    // グローバル変数
        public const byte REF_CONST     = 3;    // 定数

        /// <summary>
        /// Field initializers run before this body, so args_ already holds MAX_ARG_NUM empty slots;
        /// filling them with ScrArg objects lets callOuterFunction write arguments into them on
        /// every host call.
        /// </summary>
        public BCInterpreter()
        {
            for (int i = 0; i < args_.Length; ++i) {
                args_[i] = new ScrArg();
            }
        }

        // 関数の型シグネチャを名前から導出する仕様のための関数
        // 仕様は hogehoge(int, bool) -> hogehoge@@2 と引数の個数を付けて解釈するruleで。
        public static string convFuncName(string funcName, int argc)
        {
            // Builds the key used in function tables: foo with argc 2 gives foo@@2, and the
            // three-argument form adds the file, e.g. main.kvs:foo@@2.
            return funcName + "@@" + argc;
        }
        public static string convFuncName(string fileName, string funcName, int argc)
        {
            return fileName + ":" + funcName + "@@" + argc;
        }
        // 型シグネチャをつけた名前から、型シグネチャを除去して返す
        public static string removeFuncNameArgc(string funcName)
        {
            // Keeps the text before the first @@, so foo@@2 becomes foo and a name without @@
            // comes back unchanged.
            return funcName.Split(new []{"@@"}, StringSplitOptions.None)[0];
        }
        // filename.kvsのファイル名が付いた関数名 -> 型付きの関数名を返す
        public static string convFullFuncName2FuncNameArgc(string funcName)
        {
            // Splits on every colon and keeps the last piece: main.kvs:foo@@2 gives foo@@2, while
            // a name without a colon is returned whole.
            string[] args = funcName.Split(':');
            if (1 < args.Length) {
                return args[args.Length - 1];
            } else {
                return args[0];
            }
        }
        // filename.kvsのファイル名が付いた関数名 -> 型シグネチャを除去した名前に変えて返す
        public static string convFullFuncName2FuncName(string funcName)
        {
            // main.kvs:foo@@2 gives foo: first the file prefix is dropped, then the argument-count
            // suffix.
            string[] args = funcName.Split(':');
            if (1 < args.Length) {
                return removeFuncNameArgc(args[args.Length - 1]);
            } else {
                return removeFuncNameArgc(args[0]);
            }
        }
        // 呼ばれる関数名には、関数が定義されているスクリプトファイル名も混じってるので、その情報を返す
        public static string convFullFuncName2FileName(string funcName)
        {
            // Returns the text before the first colon, e.g. main.kvs, or an empty string when the
            // name carries no file; importLink compares this value between registered and new
            // functions.
            string[] args = funcName.Split(':');
            if (1 < args.Length) {
                return args[0];
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// A child's importLink replaces this with the parent's Common, after which every linked
        /// unit reads and writes the same stack and tables.
        /// </summary>
        public Common CommonObj
        {  get
            {   return common_; } set
            {  common_ = value; }
        }

        // 関数呼び出し命令(ret命令を実行する状況)を実行する前にインクリメント
        // ret命令実行後に、デクリメント
        // 上記を繰り返して、常に値を保持するように設計してる
        // これにより、入れ子の関数内でreturn命令が出されても、インタプリタの実行が途中で終了する事故が起きないようにしている。
        protected void addFunctionRetRefCount()
        {
            // commandCallCore increments this count for each in-script call. In import mode,
            // dispatch decrements it on each CommandRet and ends the run at 0, so only the ret of
            // the outermost call stops the run.
            functionRetRefCount_ += 1;
        }
        protected void releaseFunctionRetRefCount()
        {
            functionRetRefCount_ -= 1;
        }

        public string ScriptName
        {  get
            {   return scriptName_; }   protected set
            {   scriptName_ = value; }
        }
        /// <summary>
        /// Indexed by this unit's own global index; each entry is the index of that global in the
        /// shared Common.GlobalValDict numbering, filled by importLink.
        /// </summary>
        public List<int> GlobalValLinkList
        {  get
            {   return globalValLinkList_; }   set
            {   globalValLinkList_ = value; }
        }
        /// <summary>
        /// The same mapping for constants; convByteCodeStackIndex adds GlobalValDict.Count to these
        /// entries to reach the constant block.
        /// </summary>
        public List<int> ConstValLinkList
        {  get
            {   return constValLinkList_; }   set
            {   constValLinkList_ = value; }
        }
        /// <summary>
        /// This unit's position in Common.ImportObjList: 0 for the main unit, then increasing in
        /// link order for imports. String pointers and FunctionInfo refer to units by this number.
        /// </summary>
        public int OwnerIdx
        {  get
            {   return ownerIdx_; }   set
            {   ownerIdx_ = value; }
        }
        public int Version
        {  get
            {   return version_; }   protected set
            {   version_ = value; }
        }
        /// <summary>
        /// play invokes this only when a run ends with StateEnd.
        /// </summary>
        public Action Callback
        {  get
            {   return callback_; }    set
            {   callback_ = value; }
        }
        public Action<string, Exception> ExcptionCallback
        {  get
            {   return excptionCallback_; }    set
            {   excptionCallback_ = value; }
        }
        /// <summary>
        /// Current byte-code position; dispatch increments it after each command, which is why
        /// commandCallCore sets it to the entry minus one.
        /// </summary>
        public int Bcc
        {  get
            {   return bcc_; }   protected set
            {   bcc_ = value; }
        }
        public int BccNum
        {  get
            {   return bccNum_; }   protected set
            {   bccNum_ = value; }
        }
        public byte[] ByteCodeList
        {  get
            {   return byteCodeList_; }   protected set
            {   byteCodeList_ = value; }
        }
        public int ByteCodeOffset
        {  get
            {   return byteCodeOffset_; }   protected set
            {   byteCodeOffset_ = value; }
        }
        /// <summary>
        /// dispatch leaves its loop as soon as this is set.
        /// </summary>
        public bool Finish
        {  get
            {   return bFinish_; }   protected set
            {   bFinish_ = value; }
        }
        /// <summary>
        /// Set by exception(); while it is true, play returns StateError without running anything.
        /// </summary>
        public bool ExceptionStop
        {  get
            {   return bExceptionStop_; }   protected set
            {   bExceptionStop_ = value; }
        }
        /// <summary>
        /// play refuses to run until this is set; only derived classes can set it.
        /// </summary>
        public bool ReadyPlay
        {  get
            {   return bReadyPlay_; }   protected set
            {   bReadyPlay_ = value; }
        }
        public List<string> ConstStringTable
        {  get
            {   return constStringTable_; }   protected set
            {   constStringTable_ = value; }
        }
        public List<FunctionDefine> FuncTable
        {  get
            {   return funcTable_; }   protected set
            {   funcTable_ = value; }
        }
        public List<string> ImportList
        {  get
            {   return importList_; }   protected set
            {   importList_ = value; }
        }
        public Dictionary<string, int> GlobalValDict
        {  get
            {   return globalValDict_; }   protected set
            {   globalValDict_ = value; }
        }
        public Dictionary<string, int> ConstValDict
        {  get
            {   return constValDict_; }   protected set
            {   constValDict_ = value; }
        }
        public List<LineTableData> ScriptLineTable
        {  get
            {   return scriptLineTable_; }   protected set
            {   scriptLineTable_ = value; }
        }
        public Dictionary<ulong, int> JumpToBccDict
        {  get
            {   return jumpToBccDict_; }   protected set
            {   jumpToBccDict_ = value; }
        }

        /// <summary>
        /// Returns a snapshot: a new list with copies of the first CurStackNum slots (Stack is a
        /// struct), so editing it does not affect the interpreter; it is empty when no stack array
        /// exists.
        /// </summary>
        public List<Stack> StackList
        {  get
            {
                if (null == CommonObj.Stacks) {
                    return new List<Stack>();
                }

                var list = new List<Stack>();
                for (int i = 0; i < CommonObj.CurStackNum; ++i) {
                    list.Add(CommonObj.Stacks[i]);
                }
                return list;
            }
        }

        public string getErrorStr()
        {
            // Text written by the last exception() call on any unit sharing this Common; empty
            // until then.
            return CommonObj.LastErrorStr;
        }

        /// <summary>
        /// Registers a host-supplied value for a script constant by name. The main unit's public
        /// importLink pushes it into the constant block when the linked scripts declare a constant
        /// with that name. Dictionary.Add throws if the same name is registered twice.
        /// </summary>
        public void addConstValue(string valName, long val)
        {
            Stack s = new Stack();
            s.I64 = val;
            s.Type = Type.TypeInt;
            s.BRef = REF_CONST;
            constValParamDict_.Add(valName, s);
        }
        public void addConstValue(string valName, float val)
        {
            Stack s = new Stack();
            // The float is widened to double in F64.
            s.F64 = val;
            s.Type = Type.TypeFloat;
            s.BRef = REF_CONST;
            constValParamDict_.Add(valName, s);
        }
        public void addConstValue(string valName, string val)
        {
            // The value is looked up among the constant string values, so an equal string that is
            // already stored reuses that index.
            int index = constStringTable_.FindIndex(delegate(string name) {
                return (name == val);
            });
            // When no equal string exists, the new one goes at the end, so its index is the count
            // before adding: with 4 strings stored it gets index 4.
            if (0 > index) {
                index = constStringTable_.Count;    // Addするので、既存の数値が次の要素数
                constStringTable_.Add(val);
            }

            Stack s = new Stack();
            // The pointer carries ownerIdx_ as it is when this runs, and getStringFromPtr later
            // looks the text up in the table of the unit at that position of ImportObjList.
            s.Strptr = Stack.createStringPtr(Stack.TableType.Const, ownerIdx_, index);
            s.Type = Type.TypeStrPtr;
            s.BRef = REF_CONST;
            constValParamDict_.Add(valName, s);
        }

        /// <summary>
        /// Stored on the shared Common, so all linked units use the same host function mediator;
        /// callOuterFunction consults it before looking for the function in another unit.
        /// </summary>
        public void setFunctionCallMediator(FunctionUtil.FunctionCallMediator functionCallMediator)
        {
            CommonObj.FunctionCallMediator = functionCallMediator;
        }
        public FunctionUtil.FunctionCallMediator getFunctionCallMediator()
        {
            return CommonObj.FunctionCallMediator;
        }

        /// <summary>
        /// Kept on Common; until a localizer is set, the MessageLocalizer getter hands out a new
        /// default instance on each read.
        /// </summary>
        public void setMessageLocalizer(BCMessageLocalizer messageLocalizer)
        {
            CommonObj.MessageLocalizer = messageLocalizer;
        }
        public BCMessageLocalizer getMessageLocalizer()
        {
            return CommonObj.MessageLocalizer;
        }

        /// <summary>
        /// Sets the position directly, without the minus-one adjustment, because dispatch
        /// increments only after a command: the next run executes the command at bcc first.
        /// callOuterScriptFunction uses this to start a function in another unit.
        /// </summary>
        public void setBcc(int bcc)
        {
            bcc_ = bcc;
        }

        // BCLの１つの親子関係で参照するStackやポインタたち
        public sealed class Common
        {
            /// <summary>
            /// Holds the shared value stack: the global block first, then the constant block, then
            /// call frames. curStackNum_ is the number of used slots, and curStackStartIdx_ is the
            /// first slot of the current frame's locals.
            /// </summary>
            private Stack[]  stacks_;
            private int      maxStackNum_;
            private int      curStackNum_;
            private int      curStackStartIdx_;
            /// <summary>
            /// Reference strings addressed by TableType.Reference pointers; usedRefStrings_ holds
            /// indices whose count fell to 0, and pushNewRefString reuses those first.
            /// </summary>
            List<RefString>  refStrings_      = new List<RefString>();
            LinkedList<int>  usedRefStrings_  = new LinkedList<int>();    // refStringsの中で現在未使用のインデックスが格納されている

            FunctionUtil.FunctionCallMediator functionCallMediator_;
            BCMessageLocalizer                messageLocalizer_;
            List<BCInterpreter>               importObjList_ = new List<BCInterpreter>();
            string                            lastErrorStr_ = string.Empty;

            /// <summary>
            /// Keyed by the full function name from each unit's FuncTable; entries are added by
            /// every unit during importLink.
            /// </summary>
            Dictionary<string, FunctionInfo>  funcDict_     = new Dictionary<string, FunctionInfo>();
            // グローバル変数が実際に使っているメモリindex
            Dictionary<string, int>           globalValDict_ = new Dictionary<string, int>();
            // constの値が実際に使っているメモリindex
            Dictionary<string, int>           constValDict_ = new Dictionary<string, int>();

            public Stack[] Stacks
            {  get
                {   return stacks_; }   set
                {   stacks_ = value; }
            }
            public int MaxStackNum
            {  get
                {   return maxStackNum_; }   set
                {   maxStackNum_ = value; }
            }
            public int CurStackNum
            {  get
                {   return curStackNum_; }   set
                {   curStackNum_ = value; }
            }
            public List<RefString> RefStrings
            {  get
                {   return refStrings_; }
            }
            public LinkedList<int> UsedRefStrings
            {  get
                {   return usedRefStrings_; }
            }
            public int CurStackStartIdx
            {  get
                {   return curStackStartIdx_; }   set
                {   curStackStartIdx_ = value; }
            }
            public FunctionUtil.FunctionCallMediator FunctionCallMediator
            {  get
                {   return functionCallMediator_; }   set
                {   functionCallMediator_ = value; }
            }
            public List<BCInterpreter> ImportObjList
            {  get  // importで連結されたクラス
                {   return importObjList_; }   set
                {   importObjList_ = value; }
            }
            public Dictionary<string, FunctionInfo> FuncDict
            {  get
                {   return funcDict_; }   set
                {   funcDict_ = value; }
            }
            public Dictionary<string, int> GlobalValDict
            {  get
                {   return globalValDict_; }
            }
            public Dictionary<string, int> ConstValDict
            {  get
                {   return constValDict_; }
            }
            /// <summary>
            /// When none is set, a new default BCMessageLocalizer is created on every read and
            /// never stored.
            /// </summary>
            public BCMessageLocalizer MessageLocalizer
            {  get
                {   return messageLocalizer_ ?? new BCMessageLocalizer(); }
                set
                {   messageLocalizer_ = value; }
            }
            public string LastErrorStr
            {  get
                {   return lastErrorStr_; }   set
                {   lastErrorStr_ = value; }
            }


            /// <summary>
            /// After counting the new slot, doubles the array once at most one free slot remains,
            /// so the next push can always write Stacks[CurStackNum]: with 128 slots, reaching 127
            /// resizes to 256. Stacks must already hold a non-empty array, and after Array.Resize
            /// the live array is a new object.
            /// </summary>
            public void incrementStackNum()
            {
                ++curStackNum_;
                if (stacks_.Length <= curStackNum_ + 1) {
                    maxStackNum_ = stacks_.Length * 2;
                    Array.Resize(ref stacks_, maxStackNum_);
                }
            }

            // copy(参照ではない)をして帰す
            public Common clone()
            {
                var obj = new Common();
                obj.maxStackNum_ = maxStackNum_;
                obj.curStackNum_ = curStackNum_;
                obj.curStackStartIdx_ = curStackStartIdx_;
                obj.Stacks       = new Stack[maxStackNum_];
                obj.funcDict_    = this.funcDict_;
                obj.globalValDict_ = this.globalValDict_;
                obj.constValDict_  = this.constValDict_;
                obj.messageLocalizer_ = messageLocalizer_;
                for (int i = 0; i < importObjList_.Count; ++i) {
                    var i_e = importObjList_[i];
                    BCInterpreter import = i_e.createClone();
                    obj.importObjList_.Add(import);
                }

                return obj;
            }
        };

        /// <summary>
        /// Result of play and dispatch. StateContinue means the run yielded and play should be
        /// called again, StateEnd means the code or the current call finished, and StateError
        /// follows a failed command or an exception.
        /// </summary>
        public enum State {
            StateContinue = 0,
            StateSuspend,
            StateEnd,
            StateError,
        }

        /// <summary>
        /// Receives any exception thrown while dispatch runs inside play; play then returns
        /// StateError.
        /// </summary>
        protected abstract void exceptionHandler(Exception e);
        /// <summary>
        /// The base versions return null and false. Import linking casts createClone's result to
        /// BCInterpreterV100 and calls importLink on it, so linking depends on an override that
        /// returns such an instance.
        /// </summary>
        public virtual BCInterpreter createClone()
        {
            return null;
        }
        public virtual BCInterpreter createLinkedClone()
        {
            return null;
        }
        public virtual bool init(byte[] byteCodeList, Action callback = null, int stackNum = 128) {
            return false;
        }
        /// <summary>
        /// Looks for the called function among the functions of all linked units. If found, the
        /// owning unit is put into import mode at the function's entry and becomes
        /// activeOuterInterpreter_, which dispatch then plays until it ends.
        /// </summary>
        protected virtual bool callOuterScriptFunction(string funcName)
        {
            // -- function
            activeOuterInterpreter_ = null;
            // Matching ignores the file prefix: the first FuncDict key whose name@@argc part
            // equals that of funcName is used.
            foreach (var i_e in CommonObj.FuncDict) {
                string funcNameArgc = convFullFuncName2FuncNameArgc(i_e.Key);   // 引数付きの関数名をゲット
                if (funcNameArgc != convFullFuncName2FuncNameArgc(funcName)) {  // 同じ引数の名前の関数を探す
                    continue;
                }

                FunctionInfo fi = CommonObj.FuncDict[i_e.Key];
                activeOuterInterpreter_ = CommonObj.ImportObjList[fi.OwnerIdx];
                activeOuterInterpreter_.setImportMode();
                activeOuterInterpreter_.setBcc(fi.Bcc);
                // The owning unit shares this Common, so its frame starts at the current top of
                // the same stack, just above the frame values the caller already pushed.
                activeOuterInterpreter_.CommonObj.CurStackStartIdx = CommonObj.CurStackNum;
                return true;
            }

            return false;
        }
        protected abstract Command dispatchCommand();

        /// <summary>
        /// Set by setImportMode. It makes dispatch end on the CommandRet that brings
        /// functionRetRefCount_ to 0, instead of running to the end of the code.
        /// </summary>
        private bool     importMode_;
        /// <summary>
        /// Set by callFromOuter when the requested function is not in this unit's table, so that
        /// dispatch returns StateEnd as soon as the host or linked call completes, without decoding
        /// any command.
        /// </summary>
        private bool     outerCallOnly_;
        private int      functionRetRefCount_;  // 関数を抜けるのに必要な参照カウント(呼び出し元だとreturnを使わないのでデクリメントされないので)

        /// <summary>
        /// Host coroutine handed back by FunctionCallMediator.call; dispatch advances it once per
        /// loop pass and writes its final Current as the return value.
        /// </summary>
        protected IEnumerator outerRunningFunction_;
        /// <summary>
        /// dispatch steps this once per loop pass and yields until it is exhausted, before decoding
        /// further commands.
        /// </summary>
        protected IEnumerator renderMessageEnumerator_;

        /// <summary>
        /// Links the main unit. It becomes owner 0, registers its script functions and its globals
        /// and constants with identity links, and links each import recursively as a clone. It then
        /// lays out the global and constant blocks on the stack and runs the imports in
        /// runOrderList order to initialise them. Returns false with error set when an import is
        /// missing, linking fails, or an initialiser ends in StateError.
        /// </summary>
        public virtual bool importLink(BCInterpreterBuilder builder, ref string error)
        {
            int ownerCount = 0;
            OwnerIdx = ownerCount;
            CommonObj.ImportObjList.Add(this);  // this = main

            // -- 関数呼び出しのidxが何番目の参照キーであるか？があればよい。
            for (int i = 0; i < FuncTable.Count; ++i) {
                var func = FuncTable[i];
                if (!func.bInScript) {
                    continue;   // 処理のすべてがスクリプトファイルに記述されていないものを、ここで処理する予定はない
                }

                FunctionInfo fi = new FunctionInfo();
                fi.FuncName = FuncTable[i].name;
                fi.OwnerIdx = OwnerIdx;
                fi.Bcc      = FuncTable[i].bcc;   // この実行ファイルでのbccを入れる

                // Dictionary.Add throws if two functions of the main unit share a key.
                CommonObj.FuncDict.Add(FuncTable[i].name, fi);
            }

            // -- グローバル変数 リンク
            // エンジンのスタック0よりもダミーカウント数だけ下からスタックを使っているので、その部分のダミーを作る
            for (int i = 0; i < LocalValueStackOffset; ++i) {
                // These dummy names reserve the first LocalValueStackOffset global indices, so
                // names added later are numbered after them.
                CommonObj.GlobalValDict.Add("0_dummy_" + i, 0);
            }
            // 次にメインの数だけダミーで作っておく
            // ImportしてるスクリプトのIDX参照が１つもない場合に、マージしたスクリプトの方の変数が初期化されない事故の対応
            for (int i = 0; i < GlobalValDict.Count + LocalValueStackOffset; ++i) {
                // The main unit's indices map to themselves: entry k of the link list is k,
                // covering its globals and the reserved entries.
                GlobalValLinkList.Add(i);
            }
            foreach (var i_e in GlobalValDict) {
                // The main unit's indices are taken as they are, so an imported unit that uses the
                // same global name later shares the main unit's slot.
                CommonObj.GlobalValDict.Add(i_e.Key, i_e.Value);
            }

            // -- 定数 リンク
            for (int i = 0; i < ConstValueStackOffset; ++i) {
                CommonObj.ConstValDict.Add("const_dummy_" + i, 0);
            }
            for (int i = 0; i < ConstValDict.Count + ConstValueStackOffset; ++i) {
                ConstValLinkList.Add(i);
            }
            foreach (var i_e in ConstValDict) {
                CommonObj.ConstValDict.Add(i_e.Key, i_e.Value);
            }

            {
                List<int> runOrderList = new List<int>();
                List<string> parentNames = new List<string>();
                // parentNames is the chain of scripts currently being linked; each child uses it
                // to detect import cycles.
                parentNames.Add(ScriptName);

                for (int im = 0; im < ImportList.Count; ++im) {
                    // -- すでに読み込まれているスクリプトは飛ばす
                    if (CommonObj.ImportObjList.Exists(o => o.ScriptName == ImportList[im])) {
                        continue;
                    }
                    // Units already in ImportObjList, linked through another path, are linked only
                    // once, and a name the builder cannot resolve fails the whole link.
                    var importObj = builder.getUnit(ImportList[im]);
                    if (null == importObj) {
                        return false;
                    }
                    // The linked instance is a clone of the builder's unit; the as-cast gives null
                    // when the clone is not a BCInterpreterV100.
                    var linked = importObj.createClone() as BCInterpreterV100;
                    bool r = linked.importLink(builder, this, ref ownerCount, runOrderList, parentNames, ref error);
                    if (!r) {
                        return false;
                    }
                }

                // -- グローバル変数の参照を解決して変数を準備する
                pushStack(CommonObj.GlobalValDict.Count - LocalValueStackOffset, REF_IMMEDIATE, Type.TypeInt); // ダミー変数で変数の最初を埋める
                // The push above stores the number of real globals as an int in the first slot,
                // then one zero per real global follows. With LocalValueStackOffset 1 and three
                // globals, GlobalValDict has 4 entries and, starting from an empty stack, slots 0
                // to 3 hold 3, 0, 0, 0.
                for (int i = LocalValueStackOffset; i < CommonObj.GlobalValDict.Count; ++i) {
                    pushStack(0);
                }

                // -- 定数を準備する(値重複してるとこを気にせず無駄に作成してます。->constValLinkList_ : ２つの整合性が取れてますわ)
                pushStack(CommonObj.ConstValDict.Count - ConstValueStackOffset, REF_IMMEDIATE, Type.TypeInt); // ダミー変数で定数の最初を埋める
                {
                    // Constants get the same layout: a count slot, then, for each non-dummy name
                    // in ConstValDict order, the host value from addConstValue or 0. The counter
                    // skips the first ConstValueStackOffset entries, which are the const_dummy_
                    // names inserted first.
                    int i = 0;
                    foreach (var i_e in CommonObj.ConstValDict) {
                        ++i;
                        if (i <= ConstValueStackOffset) {
                            continue;
                        }

                        Stack stack;
                        if  (constValParamDict_.TryGetValue(i_e.Key, out stack)) {
                            pushStack(ref stack);
                        } else {
                            pushStack(0);
                        }
                    }
                }

                // コンストラクタのplayを動かす
                for (int i = 0; i < runOrderList.Count; ++i) {
                    // Each unit adds itself to runOrderList after its own imports, so imported
                    // units run before the units that import them; the main unit is not in the
                    // list and is not run here.
                    var importObj = CommonObj.ImportObjList[runOrderList[i]];
                    var r = importObj.play();
                    if (r == State.StateError) {
                        // プレイ中の5WのErrorStrの方がより原因を伝えられるので置き換える
                        if (0 < CommonObj.LastErrorStr.Length) {
                            // error keeps the link-time text unless a run has written a non-empty
                            // LastErrorStr.
                            error = CommonObj.LastErrorStr;
                        }
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns an empty string here; derived classes can override it to format a slot for
        /// dumps.
        /// </summary>
        public virtual string dumpStack(Stack stack, int idx)
        {
            return string.Empty;
        }

        ////////////////////////////////////////////////////////////////////////
        // --- inherit --------------------------------------------------
        protected virtual bool importLink(BCInterpreterBuilder builder, BCInterpreter parent, ref int ownerCount, List<int> runOrderList, List<string> parentNames, ref string error)
        {
            // -- 循環参照を防止するチェック
            for (int j = 0; j < ImportList.Count; ++j) {
                // A cycle exists when one of this unit's imports already appears in the chain
                // being linked. With chain [main, a] and this unit b importing main, the message
                // lists ->main, then a, then b->main, marking where the loop closes.
                for (int i = 0; i < parentNames.Count; ++i) {
                    if (ImportList[j] != parentNames[i]) {
                        continue;
                    }
                    string msg = string.Empty;
                    for (int i2 = 0; i2 < parentNames.Count; ++i2) {
                        msg += i != i2 ? "  " : "->";
                        msg += parentNames[i2] + "\n";
                    }
                    msg += "  " + ScriptName + "->" + ImportList[j] + "\n";
                    error = "インポートの循環参照が起きています。:\n" + msg;
                    exception("importLink", error);
                    return false;
                }
            }

            // Owner indices are handed out in link order, and each unit is appended to
            // ImportObjList right after, so OwnerIdx equals its position there, which
            // FunctionInfo.OwnerIdx and string pointers rely on.
            ++ownerCount;
            OwnerIdx = ownerCount;
            // From here on this unit uses the parent's Common, so the stack, tables and import
            // list are shared.
            CommonObj = parent.CommonObj;
            CommonObj.ImportObjList.Add(this);

            // -- 関数呼び出しのidxが何番目の参照キーであるか？があればよい。c => c で十分
            // 親が呼ばれてる関数は呼び出さない。
            var funcKeys = CommonObj.FuncDict.Keys;
            // Maps each registered name@@argc to its file prefix; ToDictionary throws if two
            // registered keys reduce to the same name@@argc.
            Dictionary<string, string> funcNames = funcKeys.ToDictionary(c => convFullFuncName2FuncNameArgc(c), c => convFullFuncName2FileName(c));
            for (int i = 0; i < FuncTable.Count; ++i) {
                var func = FuncTable[i];
                if (!func.bInScript) {
                    continue;   // 処理のすべてがスクリプトファイルに記述されていないものを、ここで処理する予定はない
                }

                string arg = convFullFuncName2FuncNameArgc(FuncTable[i].name);
                if (funcNames.ContainsKey(arg))
                {
                    string funcFile = funcNames[arg];
                    string thisFile = convFullFuncName2FileName(FuncTable[i].name);
                    // A function with the same name, argument count and file is already registered
                    // and is skipped; the same name and count from a different file ends linking
                    // with an error.
                    if (funcFile == thisFile) {
                        // 親に既にインポートされ、呼ばれている事になってる
                        // 現状 親で呼んでいる関数と、スクリプト名・関数名ともに一致してる場合、例外を上げないスルーする対応に
                        continue;
                    }
                    // 引数がスクリプトファイル名が異なってる場合、例外を上げる
                    error = "'" + convFullFuncName2FuncName(FuncTable[i].name) + "' と呼ばれるメンバーを同じパラメーターの型で既に定義しています。: " + FuncTable[i].name + "\n";
                    exception("importLink", error);
                    return false;
                }

                FunctionInfo fi = new FunctionInfo();
                fi.FuncName = FuncTable[i].name;
                fi.OwnerIdx = OwnerIdx;
                fi.Bcc      = FuncTable[i].bcc;   // この実行ファイルでのbccを入れる

                CommonObj.FuncDict.Add(FuncTable[i].name, fi);
            }

            // -- グローバル変数 リンク
            // スタックの上に積んだ変数の数だけ0で初期化する
            for (int i = 0; i < GlobalValDict.Count + LocalValueStackOffset; ++i) {
                // The link list gets one entry per own global plus the reserved offset; entries
                // not set below stay 0.
                GlobalValLinkList.Add(0);
            }

            // A global name already known in Common shares its slot, and a new name gets the next
            // index. Example: Common holds 4 names including hp→1, and this unit declares hp→1 and
            // mp→2; then link[1] = 1, link[2] = 4, and mp→4 is added.
            foreach (var i_e in GlobalValDict) {
                if (CommonObj.GlobalValDict.ContainsKey(i_e.Key)) {
                    GlobalValLinkList[i_e.Value] = CommonObj.GlobalValDict[i_e.Key];
                } else {
                    GlobalValLinkList[i_e.Value] = CommonObj.GlobalValDict.Count;
                    CommonObj.GlobalValDict.Add(i_e.Key, CommonObj.GlobalValDict.Count);
                }
            }

            // -- グローバル定数（変更しない定数）を作る
            for (int i = 0; i < ConstValDict.Count + ConstValueStackOffset; ++i) {
                // Constants are linked the same way in their own index space, which
                // convByteCodeStackIndex places after the globals.
                ConstValLinkList.Add(0);
            }
            foreach (var i_e in ConstValDict) {
                if (CommonObj.ConstValDict.ContainsKey(i_e.Key)) {
                    ConstValLinkList[i_e.Value] = CommonObj.ConstValDict[i_e.Key];
                } else {
                    ConstValLinkList[i_e.Value] = CommonObj.ConstValDict.Count;
                    CommonObj.ConstValDict.Add(i_e.Key, CommonObj.ConstValDict.Count);
                }
            }

            // -- Import 再帰呼び出し
            parentNames.Add(ScriptName);

            // -- Import 再帰呼び出し
            {
                // Imports are linked depth-first with this unit on the chain; scripts already
                // linked are skipped by name.
                for (int im = 0; im < ImportList.Count; ++im) {
                    bool bhit = false;
                    // -- すでに読み込まれているスクリプトは飛ばす
                    for (int i = 0; i < CommonObj.ImportObjList.Count; ++i) {
                        if (CommonObj.ImportObjList[i].ScriptName != ImportList[im]) {
                            continue;
                        }
                        bhit = true;
                        break;
                    }
                    if (bhit) {
                        continue;
                    }
                    var importObj = builder.getUnit(ImportList[im]);
                    if (null == importObj) {
                        return false;
                    }
                    var linked = importObj.createClone() as BCInterpreterV100;
                    bool r = linked.importLink(builder, this, ref ownerCount, runOrderList, parentNames, ref error);
                    if (!r) {
                        return false;
                    }
                }
                // Once all imports have succeeded, this unit leaves the chain and is appended to
                // runOrderList, after the units it linked.
                parentNames.RemoveAt(parentNames.Count - 1);
                runOrderList.Add(OwnerIdx);
                return true;
            }
        }
        protected string runtimeException(string title)
        {
            string output = title;
            // -- 実行時エラー: どのソースコードで動いてるのかを知らせる
            short scriptLine = -1;
            bool bHit = false;
            if (0 == ScriptLineTable.Count) {
                output += "\n スクリプト名: " + ScriptName + ", エラー行数: 不明";
                return output;
            }
            int i;
            for (i = 0; i < ScriptLineTable.Count - 1; ++i) {
                if (Bcc >= ScriptLineTable[i].byteCodeIdx && Bcc < ScriptLineTable[i + 1].byteCodeIdx) {
                    scriptLine = ScriptLineTable[i].scriptLine;
                    bHit = true;
                    break;
                }
            }
            if (!bHit) {
                scriptLine = ScriptLineTable[ScriptLineTable.Count - 1].scriptLine;
            }
            output += "\n スクリプト名: " + ScriptName + ", エラー行数: " + scriptLine;

            return output;
        }
        // -- エラー処理
        protected virtual void exception(string funcName, string comment)
        {
            // Records the message in the shared LastErrorStr, logs it with the top stack index and
            // the byte-code position, and sets ExceptionStop, so dispatch stops after the current
            // command and later plays return StateError.
            CommonObj.LastErrorStr = "BCInterpreter." + funcName + ".error: " + comment;
            BCLogOut.writeLine(CommonObj.LastErrorStr);
            BCLogOut.writeLine("    curStackPos_    : " + (CommonObj.CurStackNum - 1));
            BCLogOut.writeLine("    curByteCodePos_ : " + Bcc);
            ExceptionStop = true;
        }

        /// <summary>
        /// Prepares a run that starts inside a function: with the count at 1, the first CommandRet
        /// not matched by a nested call ends dispatch with StateEnd.
        /// </summary>
        private void setImportMode()
        {
            importMode_ = true;
            functionRetRefCount_ = 1;
            bFinish_ = false;
        }

        /// <summary>
        /// Runs dispatch until it yields, finishes or fails. An exception from a command goes to
        /// exceptionHandler and the result stays StateError, and Callback fires only for StateEnd.
        /// </summary>
        public virtual State play() {
            if (ExceptionStop || !ReadyPlay) {
                return State.StateError;
            }

            State result = State.StateError;
            try {
                result = dispatch();
            } catch (Exception e) {
                exceptionHandler(e);
            }

            if (State.StateEnd == result && null != Callback) {
                Callback();
            }

            return result;
        }

        /// <summary>
        /// Host entry point for calling one function by its full name. It saves and zeroes bcc_ and
        /// lays out [return slot][args…][argc]. It then either enters the script function or sets
        /// up a host or linked call, and runs play once. Finally it pops everything above the
        /// return slot, converts that slot into a ScrArg, pops it, and restores bcc_.
        /// </summary>
        public ScrArg callFromOuter(string funcName, ScrArg[] argv, int argc)
        {
            ScrArg retVal = new ScrArg();
            int bccTemp = bcc_;
            bcc_ = 0;
            Finish = false;

            pushStack(0);    // 変数の実態がcurStackStartIdx_なので、この位置に結果を格納
            // Index of the first argument, one above the return slot; it is passed as argTopIdx
            // when the call goes outside this unit.
            int retStackIdx = CommonObj.CurStackNum;

            // -- 引数を格納後に、引数の個数をpushする
            for (int i = 0; i < argc; ++i) {
                // Each ScrArg is pushed according to its type; a string becomes a new reference
                // string with count 1, which the pops below release again.
                switch (argv[i].ArgType) {
                case ScrArg.Type.TypeInt:  pushStack(argv[i].I64);  break;
                case ScrArg.Type.TypeFloat:pushStackF(argv[i].Dbl);  break;
                case ScrArg.Type.TypeStr:  pushStack(argv[i].Str);  break;
                case ScrArg.Type.TypeObj:  pushStackObj(argv[i].Obj); break;
                }
            }
            pushStack(argc);

            // -- スクリプト内の関数を探して呼び出す
            bool bHit = false;
            // Only an exact name match is accepted; if the first such entry has a different
            // argument count, the search stops and the call is handled as not found here.
            for (int i = 0; i < FuncTable.Count; ++i) {
                var func = FuncTable[i];
                if (func.name != funcName) {
                    continue;
                }
                if (func.argc != argc) {
                    break;
                }
                bHit = true;

                setImportMode();            // 再開位置を設定する
                // setImportMode set the count to 1 and this release makes it 0; commandCallCore
                // then adds 1, so the function's own ret brings it back to 0 and ends dispatch.
                releaseFunctionRetRefCount();   // 親は autoRet命令で関数内に入らないので、ref数をplayメソッドを抜ける前に手動で下げる
                commandCallCore(i);     // 関数自体をcallする
                // commandCallCore left Bcc at the entry minus one; this increment makes dispatch
                // start exactly at the entry.
                ++bcc_;     // ret命令位置に進きたいので、インクリメント

                break;  // 呼び出しを開始したら、外側へ抜ける
            }
            // -- 関数実装がスクリプトに無ければ、外部のメソッド呼び出しを予約する
            if (!bHit) {
                // Pushes the same two frame values commandCallCore pushes, so writeReturnValue can
                // find the argument count through ArgNumOffset.
                pushStack(CommonObj.CurStackStartIdx);
                pushStack(Bcc);
                callOuterFunction(funcName, retStackIdx, argc);
                outerCallOnly_ = true;
            }

            play();   // 再生してくだされぇぇええっ!!!
            // Cleared here as well, covering runs that returned before dispatch consumed the flag.
            outerCallOnly_ = false;

            // -- スタック消す
            popStack(3 + argc);

            // -- 戻り値作る
            int retValIdx = CommonObj.CurStackNum - 1;
            // popStack(3 + argc) removed the arguments, the count and the two frame values,
            // leaving the return slot on top. With 2 arguments the stack was
            // [ret][a][b][2][start][bcc], and 5 pops leave ret.
            switch (CommonObj.Stacks[retValIdx].Type) {
            case Type.TypeInt:   retVal.I64 = CommonObj.Stacks[retValIdx].I64;            break;
            case Type.TypeFloat: retVal.Dbl = CommonObj.Stacks[retValIdx].F64;            break;
            case Type.TypeStrPtr:retVal.Str = getStringFromPtr(CommonObj.Stacks[retValIdx].Strptr);    break;
            // 文字列が参照文字列でもポインタを終了するとリーク検知されるので、dispose()を通してない
            // 参照カウントにしているので、スタックポップを通す必要があると思う。
            case Type.TypeObj:   retVal.Obj = CommonObj.Stacks[retValIdx].Obj;            break;
            }
            // -- スタック消す
            popStack();

            // Restores the position saved at entry, so a host call made between plays does not
            // move the unit's own run.
            bcc_ = bccTemp;

            return retVal;
        }

        // バイトコードを実行する関数
        protected virtual State dispatch()
        {
            // Each pass first resumes pending nested work: another unit's function, then a host
            // coroutine, then a message enumerator. While any of them is unfinished it yields
            // StateContinue without advancing Bcc, and only then is the next command decoded.
            while (Bcc < BccNum && !Finish) {
                // -- 他スクリプトから呼ばれた関数を処理しているなら、そちらを再生する
                if (null != activeOuterInterpreter_) {
                    // The other unit shares the stack; its StateEnd means the called function
                    // returned, so this unit goes on with its own next command.
                    State r = activeOuterInterpreter_.play();
                    if (State.StateError == r) {
                        activeOuterInterpreter_ = null;
                        return State.StateError;
                    }
                    if (State.StateEnd == r) {
                        activeOuterInterpreter_ = null;
                    } else {
                        return State.StateContinue;
                    }
                }
                // 他スクリプトから呼ばれた関数を実行するコルーチンを処理
                if (null != outerRunningFunction_) {
                    if (!outerRunningFunction_.MoveNext()) {
                        // Once the coroutine is exhausted, its last Current is converted to a
                        // ScrArg and written into the caller's return slot.
                        var ret = ScrArg.toScrArg(outerRunningFunction_.Current);
                        writeReturnValue(ret);
                        outerRunningFunction_ = null;
                    } else {
                        return State.StateContinue;
                    }
                }

                if (null != renderMessageEnumerator_) {
                    // -- 外部のものにも呼んで
                    if (!renderMessageEnumerator_.MoveNext()) {
                        renderMessageEnumerator_ = null;
                    } else {
                        return State.StateContinue;
                    }
                }

                // 外部からの呼び出しが外部関数だけなら、ここで終了する
                if (outerCallOnly_) {
                    // When callFromOuter only set up a host or linked call, the run ends as soon
                    // as that call completes, before any command of this unit is decoded.
                    outerCallOnly_ = false;
                    return State.StateEnd;
                }

                // -- 命令実行の分岐(命令ごとにハンドラーを設定しているのではなく、スイッチで振り分け)
                var command = dispatchCommand();

                // -- 命令にエラーを返された場合は、異常終了
                if (Command.Null == command)
                {
                    return State.StateError;
                }

                // -- 他のスクリプトにインポートしている場合用の元に戻る～の部分
                if (importMode_ && Command.CommandRet == command) {
                    // In import mode each ret undoes one call; at 0 the function that started the
                    // run has returned, so control goes back to the caller of play without ++bcc_.
                    releaseFunctionRetRefCount();
                    if (0 == functionRetRefCount_) {
                        return State.StateEnd;
                    }
                }
                if (bExceptionStop_) {
                    return State.StateError;
                }
                // Bcc advances only after the command has run, so a command that jumps sets Bcc to
                // its target minus one.
                ++bcc_;
            }

            // Reaching the end of the code, or Finish being set, ends the run normally.
            return State.StateEnd;
        }

        /// <summary>
        /// Calls FuncTable[funcIdx] with the argument count on top of the stack. For a script
        /// function the count must equal argc, otherwise ArgumentException is thrown. Two frame
        /// values (previous frame start and return Bcc) are pushed, the new frame starts above
        /// them, and Bcc moves to the entry minus one. Other functions push the same frame and go
        /// through callOuterFunction.
        /// </summary>
        protected void commandCallCore(int funcIdx)
        {
            var funcDef = FuncTable[funcIdx];
            if (funcDef.bInScript) {    // スクリプト上にある処理なら、ここで実行
                if (funcDef.argc == CommonObj.Stacks[CommonObj.CurStackNum - 1].I32) {
                    addFunctionRetRefCount(); // ret命令で抜けるタイプの関数なら、autoReturn命令が呼ばれていないので、手動でカウントを増やす

                    int offset = funcDef.bcc;
                    pushStack(CommonObj.CurStackStartIdx); // CurStackStartIdx_位置には返却位置を確保しているので(関数内に移る前はcallしたタイミングとなる)
                    pushStack(Bcc);
                    CommonObj.CurStackStartIdx = CommonObj.CurStackNum;
                    Bcc = offset - 1;   // 関数内を走らせる(次のループで+1するので、1を減じた値にする)
                } else {
                    string error_argument = string.Format("ArgumentException: argument count is invalid. func = {0}, argc = {1}, call = {2}",
                        FuncTable[funcIdx].name, FuncTable[funcIdx].argc, CommonObj.Stacks[CommonObj.CurStackNum - 1].I32);
                    throw new ArgumentException(error_argument);
                }
            } else {
                pushStack(CommonObj.CurStackStartIdx); // CurStackStartIdx_位置には返却位置を確保しているので(関数内に移る前はcallしたタイミングとなる)
                pushStack(Bcc);

                string funcName = FuncTable[funcIdx].name;
                // Adding ArgNumOffset to the stack count finds the argument count below the two
                // frame values, and the first argument lies argNum slots under it. With
                // ArgNumOffset −3 and a count of 20, the count is at 17, and with 2 arguments they
                // start at 15.
                int argNum = CommonObj.Stacks[CommonObj.CurStackNum + this.ArgNumOffset].I32;
                int argTopIdx = CommonObj.CurStackNum + this.ArgNumOffset - argNum;

                callOuterFunction(funcName, argTopIdx, argNum);
            }
        }
        /// <summary>
        /// Tries the host mediator first, with the name stripped of file and argument suffix and
        /// with the argument count. Otherwise it looks for the function in another linked unit, and
        /// throws NotImplementedException when neither has it.
        /// </summary>
        protected void callOuterFunction(string funcName, int argTopIdx, int argNum)
        {
            if (null != CommonObj.FunctionCallMediator) {
                string funcNameArgc = convFullFuncName2FuncName(funcName);
                if (CommonObj.FunctionCallMediator.isExist(funcNameArgc, argNum)) {
                    // -- 外部のメソッドを呼ぶ
                    //-- 変数(外部メソッドに渡す引数)を作る
                    int argNum2 = argTopIdx + argNum;
                    for (int j = argTopIdx, i = 0; j < argNum2; ++j, ++i) {
                        int stackTopIdx = j;
                        // A slot holding a reference is followed once, to the slot whose index its
                        // I32 stores, so host functions receive values rather than references.
                        if (CommonObj.Stacks[j].IsRef) {
                            stackTopIdx = CommonObj.Stacks[j].I32;
                        }
                        switch (CommonObj.Stacks[stackTopIdx].Type) {
                        case Type.TypeInt:   args_[i].I64 = CommonObj.Stacks[stackTopIdx].I64;       break;
                        case Type.TypeFloat: args_[i].Dbl = CommonObj.Stacks[stackTopIdx].F64;       break;
                        case Type.TypeStrPtr:args_[i].Str = getStringFromPtr(CommonObj.Stacks[stackTopIdx].Strptr);break;
                        case Type.TypeObj:   args_[i].Obj = CommonObj.Stacks[stackTopIdx].Obj;       break;
                        }
                    }

                    // -- 変数：引数、自身の参照場所はわかってるので、あとは外部のメソッドを呼べばよい
                    CommonObj.FunctionCallMediator.call(funcNameArgc, args_, argNum, ref outerRunningFunction_, (ret) => {
                        // -- try-catchで包むべきか？ => FunctionPackageがScrArgベースで使われることが多いから、ScrArgの時点で既にハンドリングされてる
                        writeReturnValue(ret);  // 関数が呼び終わった時点で戻り値を返して欲しい。
                    });
                    return;
                }
            }

            bool hit = callOuterScriptFunction(funcName);
            if (!hit) {
                // -- 関数は読み込まれてればこちらで行う
                throw new NotImplementedException("'" + funcName + "' is not implemented in script, import and runtime.");
            }
        }

        /// <summary>
        /// Copies the whole slot, Obj included, to the top and grows the array when needed.
        /// </summary>
        protected void pushStack(ref Stack stack)
        {
            CommonObj.Stacks[CommonObj.CurStackNum] = stack;
            CommonObj.incrementStackNum();
        }
        /// <summary>
        /// Writes value, type and BRef only; the slot's Obj field keeps whatever an earlier push
        /// left there.
        /// </summary>
        protected void pushStack(long val, byte bRef = REF_IMMEDIATE, Type type = Type.TypeInt)
        {
            CommonObj.Stacks[CommonObj.CurStackNum].I64 = val;
            CommonObj.Stacks[CommonObj.CurStackNum].Type = type;
            CommonObj.Stacks[CommonObj.CurStackNum].BRef = bRef;
            CommonObj.incrementStackNum();
        }
        protected void pushStackF(double val, byte bRef = REF_IMMEDIATE)
        {
            CommonObj.Stacks[CommonObj.CurStackNum].F64 = val;
            CommonObj.Stacks[CommonObj.CurStackNum].Type = Type.TypeFloat;
            CommonObj.Stacks[CommonObj.CurStackNum].BRef = bRef;
            CommonObj.incrementStackNum();
        }
        /// <summary>
        /// A negative index (the default, equal to STRING_IDX_NEW) stores a new reference string
        /// with count 1. Otherwise the given pointer is stored and, for a reference string, its
        /// count is raised so the later pop balances it.
        /// </summary>
        protected void pushStack(string str, long index = -1)
        {
            if (0 > index) {
                CommonObj.Stacks[CommonObj.CurStackNum].I64 = pushNewRefString(str);
            } else {
                CommonObj.Stacks[CommonObj.CurStackNum].I64 = index;
                addRefString(CommonObj.Stacks[CommonObj.CurStackNum].I64);
            }
            CommonObj.Stacks[CommonObj.CurStackNum].Type = Type.TypeStrPtr;
            CommonObj.Stacks[CommonObj.CurStackNum].BRef = REF_IMMEDIATE;
            CommonObj.incrementStackNum();
        }
        protected void pushStackObj(object obj)
        {
            CommonObj.Stacks[CommonObj.CurStackNum].Obj = obj;
            CommonObj.Stacks[CommonObj.CurStackNum].Type = Type.TypeObj;
            CommonObj.Stacks[CommonObj.CurStackNum].BRef = REF_IMMEDIATE;
            CommonObj.incrementStackNum();
        }

        /// <summary>
        /// Pops popNum slots, releasing one reference for each string-pointer slot so that strings
        /// reaching 0 go to the free list. Popping an empty stack records an error through
        /// exception() and stops early.
        /// </summary>
        protected void popStack(int popNum = 1)
        {
            for (uint i = 0; i < popNum; ++i) {
                if (0 >= CommonObj.CurStackNum) {
                    exception("popStack", "スタックが無い状態でpopが行われました");
                    return;
                }

                if (Type.TypeStrPtr == CommonObj.Stacks[CommonObj.CurStackNum - 1].Type) {
                    releaseRefString(CommonObj.Stacks[CommonObj.CurStackNum - 1].I64);
                }
                --CommonObj.CurStackNum;
            }
        }

        /// <summary>
        /// A reference slot keeps the target stack index in its low 32 bits.
        /// </summary>
        protected int getStackIndex(int idx)
        {
            return CommonObj.Stacks[idx].I32;
        }
        // 命令文での命令引数格納番号をスタックの番号に変換する
        // 変数なら [CurStackStartIdx_ + ローカル変数Idx]
        // 値なら bRef にタイプ情報REF_IMMEDIATEを格納されている前提で このメソッドに入ってくることはない
        // グローバル変数なら GlobalValLinkList[グローバル変数Idx]
        protected int convByteCodeStackIndex(int idxInByteCode, byte bRef)
        {
            // Examples: local 2 in a frame starting at 40 gives 42; global 3 gives
            // GlobalValLinkList[3]; const 1 with link value 3 and 10 global names gives 13. Any
            // other BRef records an error and returns -1.
            if (REF_REFER == bRef) {            // ローカル変数
                return CommonObj.CurStackStartIdx + idxInByteCode;      // CurStackStartIdx_はcall命令でセットされる
            } else if (REF_ABS == bRef) {    // グローバル変数
                return GlobalValLinkList[idxInByteCode];
            } else if (REF_CONST == bRef) {    // グローバル定数 const
                return ConstValLinkList[idxInByteCode] + CommonObj.GlobalValDict.Count;
            }

            exception("getValStackIndex", "参照ではありませんでした。 id = " + idxInByteCode);
            return -1;
        }


        /// <summary>
        /// Checks that a pointer can be resolved. Constant indexes are checked against this unit's
        /// own table, reference indexes against the shared list, and message indexes by the
        /// localizer for this script; any other table type yields false.
        /// </summary>
        protected bool isExistString(long strptr)
        {
            var stringIdx = Stack.getStringIdx(strptr);
            switch (Stack.getTableType(strptr)) {
            case Stack.TableType.Const:
                return (stringIdx >= 0 && stringIdx < ConstStringTable.Count);
            case Stack.TableType.Reference:
                return (stringIdx >= 0 && stringIdx < CommonObj.RefStrings.Count);
            case Stack.TableType.Message:
                return CommonObj.MessageLocalizer.isExistString(ScriptName, stringIdx);
        }

            return false;
        }

        /// <summary>
        /// Resolves a pointer to text. Constant strings come from the table of the unit chosen by
        /// the owner bits, reference strings from Common.RefStrings, and messages from the
        /// localizer keyed by the owning script's name. Out-of-range constant or reference indexes
        /// and unknown table types return an __error reference__ marker instead of throwing.
        /// </summary>
        protected string getStringFromPtr(long strptr)
        {
            var stringIdx = Stack.getStringIdx(strptr);
            var stringOwnerIdx = Stack.getConstStringOwnerIdx(strptr);
            switch (Stack.getTableType(strptr)) {
            case Stack.TableType.Const:
                if (stringOwnerIdx >= CommonObj.ImportObjList.Count) {
                    return "__error reference__: " + stringIdx;         // CommonObj.ImportObjList_ のインスタンスIdxがストリング定数を持っていない、つまり定数を所有しているインスタンスのちが外を指している場合
                }
                if (stringIdx >= CommonObj.ImportObjList[stringOwnerIdx].ConstStringTable.Count) {
                    return "__error reference__: " + stringIdx;         // 定数を持ってる、定数のインデックスがエラー
                }
                return CommonObj.ImportObjList[stringOwnerIdx].ConstStringTable[stringIdx];
            case Stack.TableType.Reference:
                // Only the upper bound of the index is tested here.
                if (stringIdx >= CommonObj.RefStrings.Count) {
                    return "__error reference__: " + stringIdx;
                }
                {
                    return CommonObj.RefStrings[stringIdx].Str;
                }
            case Stack.TableType.Message:
                if (OwnerIdx == stringOwnerIdx) {
                    return CommonObj.MessageLocalizer.getMessage(ScriptName, stringIdx);
                } else {
                    return CommonObj.MessageLocalizer.getMessage(CommonObj.ImportObjList[stringOwnerIdx].ScriptName, stringIdx);
                }
            }
            return "__error reference__";
        }

        /// <summary>
        /// Stores a host result in the caller's return slot, found from the argument count: with
        /// the count at index c and n arguments, the slot is c−n−1, directly under the first
        /// argument. Integer, float and string results go through ScrArg's conversions, and a
        /// string becomes a new reference string. BRef stays unchanged and a null result is
        /// ignored.
        /// </summary>
        protected void writeReturnValue(ScrArg ret)
        {
            if (null == ret) {
                // -- なぜか戻り値が受け取れなかった => 切断状態か？
                return;
            }

            int argTopIdx = CommonObj.CurStackNum + ArgNumOffset;
            int argNum = CommonObj.Stacks[argTopIdx].I32;
            int autoReturn = argTopIdx - argNum - 1;
            if (ScrArg.Type.TypeInt == ret.ArgType) {
                CommonObj.Stacks[autoReturn].I64 = ret;
                CommonObj.Stacks[autoReturn].Type = Type.TypeInt;
            } else if (ScrArg.Type.TypeFloat == ret.ArgType) {
                CommonObj.Stacks[autoReturn].F64 = ret;
                CommonObj.Stacks[autoReturn].Type = Type.TypeFloat;
            } else if (ScrArg.Type.TypeStr == ret.ArgType) {
                long strPtr = pushNewRefString(ret);
                CommonObj.Stacks[autoReturn].Strptr = strPtr;
                CommonObj.Stacks[autoReturn].Type = Type.TypeStrPtr;
            } else if (ScrArg.Type.TypeObj == ret.ArgType) {
                CommonObj.Stacks[autoReturn].Obj = ret.Obj;
                CommonObj.Stacks[autoReturn].Type = Type.TypeObj;
            } else {
                BCLogOut.writeLine("??????????");
            }
        }

        /// <summary>
        /// Reuses the oldest freed index when there is one, otherwise appends; the string starts
        /// with count 1. The pointer has owner 0 and table Reference: appending to a list of 3
        /// gives index 3 and pointer 0x0001_0000_0000_0003.
        /// </summary>
        protected long pushNewRefString(string str)
        {
            if (CommonObj.UsedRefStrings.Count > 0) {
                int t = CommonObj.UsedRefStrings.First.Value;
                CommonObj.UsedRefStrings.RemoveFirst();
                CommonObj.RefStrings[t].Str = str;
                CommonObj.RefStrings[t].addRef();
                return Stack.createStringPtr(Stack.TableType.Reference, 0, t);
            } else {
                RefString r = new RefString();
                r.Str = str;
                r.addRef();
                CommonObj.RefStrings.Add(r);
                return Stack.createStringPtr(Stack.TableType.Reference, 0, CommonObj.RefStrings.Count - 1);
            }
        }
        /// <summary>
        /// Constant and message pointers return 0 without any change; an index past the list
        /// records an error and returns -1; otherwise the new count is returned.
        /// </summary>
        protected long addRefString(long strPtr)
        {
            if (Stack.getTableType(strPtr) != Stack.TableType.Reference) {
                return 0;
            }
            // -- 参照文字列のみ参照カウントを増やす。静的文字列は解放の必要がないため
            int index = Stack.getStringIdx(strPtr);
            if (index >= CommonObj.RefStrings.Count) {
                exception("addRefString", "まだ未使用の参照文字列の参照カウント数を増加させようとしました。(idx = " + index + ")");
                return -1;
            }
            return CommonObj.RefStrings[index].addRef();
        }
        /// <summary>
        /// Mirrors addRefString; when the count reaches 0 the index joins the free list, and its
        /// text stays until pushNewRefString overwrites it.
        /// </summary>
        protected long releaseRefString(long strPtr)
        {
            if (Stack.getTableType(strPtr) != Stack.TableType.Reference) {
                return 0;
            }
            // -- 参照文字列のみ参照カウントを減らす。静的文字列は解放の必要がないため
            int index = Stack.getStringIdx(strPtr);
            if (index >= CommonObj.RefStrings.Count) {
                exception("releaseRefString", "まだ未使用の参照文字列の参照カウント数を減少させようとしました。(idx = " + index + ")");
                return -1;
            }
            int r = CommonObj.RefStrings[index].release();
            if (0 == r) {
                CommonObj.UsedRefStrings.AddLast(index);
            }
            return r;
        }

        /// <summary>
        /// Empty hook given the positions before and after a command; derived classes can override
        /// it to trace execution.
        /// </summary>
        protected virtual void dump(int curBcc, Command command, int preBcc)
        {
        }

        /// <summary>
        /// Each instance starts with its own Common; a child's importLink replaces it with the
        /// parent's.
        /// </summary>
        private Common                                  common_ = new Common();

        private string                                  scriptName_     = string.Empty;
        private List<string>                            constStringTable_ = new List<string>();
        private List<FunctionDefine>                    funcTable_        = new List<FunctionDefine>();
        private List<string>                            importList_       = new List<string>();
        // スクリプトのグローバル・定数変数が実際に使っているメモリindex
        private Dictionary<string, int>                 globalValDict_ = new Dictionary<string, int>();
        private Dictionary<string, int>                 constValDict_ = new Dictionary<string, int>();
        private List<LineTableData>                     scriptLineTable_ = new List<LineTableData>();
        /// <summary>
        /// Host-supplied constant values by name from addConstValue; the main unit's importLink
        /// pushes them into the constant block.
        /// </summary>
        private Dictionary<string, Stack>               constValParamDict_ = new Dictionary<string, Stack>(); // グローバル定数として何かstackを定義してしまえるように
        // jumpto命令のためのByteCodeIndex => (fileIndex, funcIndex)
        private Dictionary<UInt64, int>                 jumpToBccDict_ = new Dictionary<UInt64, int>();

        // スタック番号を、リンク時にどっかにつけかえるテーブル
        private List<int>                               globalValLinkList_ = new List<int>();
        private List<int>                               constValLinkList_ = new List<int>();
        // byteCodeListを同じにしてる場合に、インスタンスをわけるための対応
        private int                                     bccNum_;
        private byte[]                                  byteCodeList_;
        private int                                     byteCodeOffset_;
        private bool                                    bReadyPlay_;
        private int                                     bcc_;
        int                                             ownerIdx_;
        private bool                                    bFinish_;
        private bool                                    bExceptionStop_;
        private Action                                  callback_;
        private Action<string, Exception>               excptionCallback_;
        private int                                     version_;

        // 現在呼び出している別スクリプトのメソッドを実行するインスタンスを入れる
        protected BCInterpreter activeOuterInterpreter_;

        public abstract int ArgOffset
        {get;}
        /// <summary>
        /// Offset from CurStackNum to the argument-count slot, counting back from the top over the
        /// two frame values; commandCallCore and writeReturnValue both use it.
        /// </summary>
        public abstract int ArgNumOffset
        {get;}
        /// <summary>
        /// Number of reserved slots at the start of the global block, named 0_dummy_ in the shared
        /// table.
        /// </summary>
        public abstract int LocalValueStackOffset
        {get;}
        /// <summary>
        /// Number of reserved entries at the start of the constant numbering, named const_dummy_ in
        /// the shared table and skipped when constant values are pushed.
        /// </summary>
        public abstract int ConstValueStackOffset
        {get;}
        public abstract int CallerEnvVarStackNum
        {get;}     // 呼び出し元の環境を用意する変数分の要素数

        public abstract int OutScriptFunction {
            get;
        }

        public abstract int ByteCodeSize {
            get;
        }

        /// <summary>
        /// Size of args_, the buffer callOuterFunction fills for each host call.
        /// </summary>
        private const int MAX_ARG_NUM = 10;

        /// <summary>
        /// Same value as pushStack's default index, which means a new reference string is created.
        /// </summary>
        private const long STRING_IDX_NEW = -1;

        protected ScrArg[] args_ = new ScrArg[BCInterpreter.MAX_ARG_NUM];
    }
}
