/*
 * Compiles a parsed script tree of Node objects into a single byte-code image appended to
 * byteData_. entry gets the root from a derived class, registers imports and in-script functions,
 * then runs a global Scope over the tree. Each function definition it meets is compiled by a
 * nested Scope into the same shared instruction list, behind a jump that skips its body. Scopes
 * back-patch their own forward jumps, while the outer class gathers the shared tables of globals,
 * constants, strings, functions, jumpto targets and source lines. link then resolves every
 * CommandCall to a function table index, and createByteCode serializes header, tables and
 * instructions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Kite
{
    /// <summary>
    /// Derived classes supply the parsed tree, the spec version and the Scope type through the
    /// three virtual hooks. In the base these return 0 or null, and a null top node or scope makes
    /// entry stop before any output is written.
    /// </summary>
    public class BCConverterTokenTree :BCConverter
    {
        /// <summary>
        /// Marks a name that is not an argument. The global, local and constant lookups use -1 for
        /// an absent name instead.
        /// </summary>
        private const int INVALIDE_ARG_ID = int.MinValue;

        /// <summary>
        /// Read-only view of one parse tree node. Every member here is a stub returning null, empty
        /// or zero, so a derived converter subclasses it to expose its real tree. A block's
        /// statements are reached as child 0 and then through nextSibling.
        /// </summary>
        protected class Node
        {
            public Node() {}
            public virtual Node getChild(int index) { return null; }
            public virtual Node getParent() { return null; }
            public virtual string getName() { return string.Empty; }
            public virtual Node nextSibling() { return null; }
            public virtual bool getAttrValue(string id, ref string value) { value = string.Empty; return false; }
            public virtual string getValue() { return string.Empty; }
            public virtual int getChildCount() { return 0; }
            public virtual Node findChild(string name) { return null; }
            public virtual int getScriptLine() { return 0; }
        }

        /// <summary>
        /// Converts one code body, either the top-level script or one function, into instructions
        /// appended to the converter's shared list. Names resolve in the order argument, global,
        /// local, then constant. Goto and label keys both carry scopeName_, so they only match
        /// within one scope.
        /// </summary>
        protected class Scope
        {
            BCConverterTokenTree parent_ = null;
            /// <summary>
            /// First statement of the body; the constructor takes child 0 of the root node it is
            /// given.
            /// </summary>
            Node    	curNode_ = null;
            bool    	bError_ = false;
            /// <summary>
            /// Prefixes goto and label keys and feeds the CRC used by jumpto, so labels in
            /// different scopes never collide.
            /// </summary>
            string 		scopeName_ = string.Empty;
            bool    	bGlobal_ = false;

            /// <summary>
            /// Argument name to stack slot, as computed by convFunction; stays empty for the global
            /// scope.
            /// </summary>
            protected Dictionary<string, int> argValList_ = new Dictionary<string, int>();
            /// <summary>
            /// Local name to a 0-based index in order of first assignment; getLocalValueId adds
            /// LocalValueStackOffsetProp to it.
            /// </summary>
            protected Dictionary<string, int> localValList_ = new Dictionary<string, int>();
            
            /// <summary>
            /// Key "scope:label" to the indices of every goto jump still holding the placeholder
            /// target -1; link fills them in.
            /// </summary>
            protected Dictionary<string, List<int>> 	gotoList_ = new Dictionary<string, List<int>>();
            /// <summary>
            /// Key "scope:label" to the index of that label's CommandLabel instruction.
            /// </summary>
            protected Dictionary<string, int> 			labelList_ = new Dictionary<string, int>();

            /// <summary>
            /// The same List object as the converter's byteCodeObjList_, so all scopes write one
            /// instruction stream and every index is global to the image.
            /// </summary>
            List<BCInterpreterV100.ByteCode> byteCodeList_;

            /// <summary>
            /// Indices of the jumps emitted after each return; entry points them all at the closing
            /// Pop once it exists.
            /// </summary>
            List<int> returnJumpBccList_ = new List<int>();

            public Scope(BCConverterTokenTree parent, Node rootNode, bool isGlobal, Dictionary<string, int> argValList, string scopeName)
            {
                parent_ = parent;
                curNode_ = rootNode.getChild(0);
                bGlobal_ = isGlobal;
                
                byteCodeList_ = parent.getByteCodeList();
                scopeName_ = scopeName;
               
                if( null != argValList )
                {
                    // The caller's dictionary is kept by reference rather than copied; a null
                    // keeps the empty one created at the field.
                    argValList_ = argValList;
                }

                if( isGlobal )
                {
                    // Overrides any passed name, so the global scope always uses the same label
                    // namespace and the same jumpto CRC.
                    scopeName_ = "___GLOBAL___"; // 関数と重複しない名前を指定する
                }
            }

            /// <summary>
            /// Public entry; all the work happens in entry().
            /// </summary>
            public void conv()
            {
                entry();
            }

            // byteCodeを1命令制作して末端にpushする。追加した命令のインデックスを返却する。
            int addByteCode(BCInterpreter.Command command, BCInterpreter.Type type = BCInterpreter.Type.TypeInt, byte bRef = (byte)0, long val = (long)0)
            {
                // ByteCode is a struct, so its fields are filled on this local value before it is
                // appended.
                BCInterpreterV100.ByteCode byteCode;
        
                byteCode.command = (byte)command;
                byteCode.type = type;
                byteCode.bRef = bRef;
                byteCode.val = val;
                
                byteCodeList_.Add(byteCode);
                // The new index is logged against curLine_ for error reporting; the index is
                // narrowed to short for that table.
                int ret = byteCodeList_.Count - 1;
                parent_.registScriptLine((short)ret);
                return ret;
            }

            // スコープの始点
            void entry()
            {
                // Locals must be known before any expression is converted, because convVar and
                // convAssign resolve names against localValList_. For a function this also emits
                // the frame setup as its first instructions.
                collectValues(curNode_);

                // One call converts the whole body, since analyze follows the sibling chain from
                // the first statement.
                analyze(curNode_);
                if( bError_ )
                {
                    return;
                }

                // Value carried by the closing Pop: LocalValueStackOffsetProp plus the local
                // count, e.g. offset K with 2 locals gives K+2.
                int stackEnd = BCInterpreterV100.LocalValueStackOffsetProp;
                if( false == bGlobal_ )
                {
                    stackEnd += localValList_.Count;
                    // Every return in the body jumps here, so early returns pass through the same
                    // Pop as the normal end of the body.
                    int popLabel = addByteCode(BCInterpreter.Command.CommandPop, BCInterpreter.Type.TypeInt, (byte)0, (long)stackEnd);
                    for( int i=0; i<returnJumpBccList_.Count; i++ )
                    {
                        BCInterpreterV100.ByteCode byteCode = byteCodeList_[returnJumpBccList_[i]];
                        byteCode.val = popLabel;
                        byteCodeList_[returnJumpBccList_[i]] = byteCode;
                    }
                }
                
                // Global code ends with CommandExit and a function body with CommandRet, each
                // placed after the frame Pop when there is one.
                addByteCode(bGlobal_?BCInterpreter.Command.CommandExit:BCInterpreter.Command.CommandRet, (BCInterpreter.Type.TypeInt), (byte)0, (long)0);

                // Gotos are linked only after the whole body exists, because a goto may precede
                // its label.
                link();
            }

            // ゴートラベルとジャンプ元をひも付ける
            void link()
            {
                // gotoラベルの数分だけ回す
                foreach( var goto_ in labelList_ )
                {
                    // A label with no goto pointing at it is allowed; only the goto side is
                    // checked below.
                    if( gotoList_.ContainsKey( goto_.Key ) )
                    {
                        List<int> bccIdxs = gotoList_[goto_.Key];
                        for( int i=0; i<bccIdxs.Count; i++ )
                        {
                            BCInterpreterV100.ByteCode byteCode = byteCodeList_[bccIdxs[i]];
                            // The goto's target becomes the index of the label's CommandLabel
                            // instruction.
                            byteCode.val = goto_.Value;
                            byteCodeList_[bccIdxs[i]] = byteCode;
                        }
                    }
                }

                foreach( var goto_ in gotoList_ )
                {
                    // A goto whose key has no label in this scope aborts conversion, reporting the
                    // source line of its first jump. A goto to a label in another scope also ends
                    // here, since the keys carry the scope name.
                    if( false == labelList_.ContainsKey( goto_.Key ) )
                    {
                        throw new System.Exception("Linker error. goto文の飛び先ラベルが見つかりません。大文字小文字の確認、gotoが文字列で指定されているか確認してください。\n FileName : " + parent_.scriptName_ + ", Line : " + parent_.getExceptionLine( (short)goto_.Value[0] ).ToString());
                    }
                }
            }

            // ローカル変数を収集する
            protected void collectValues(Node node)
            {
                // 全てのアサインを収集
                collectAllValues(node);

                // The global scope emits no frame; its names went to the converter's global table
                // instead.
                if( false == bGlobal_ )
                {
                    // 全てのアサインを抜けたらstackを作り、末端で開放する。CommandPushは同じコードなので
                    int val = localValList_.Count;
                    // Frame layout: first the local count, then one zero per local, e.g. locals a
                    // and b give Push 2, Push 0, Push 0.
                    addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)val);

                    for( int i=0; i<localValList_.Count; i++ )
                    {
                        addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
                    }
                }
            }
            
            // 全てのアサインを収集
            void collectAllValues(Node node)
            {
                if( null == node )
                {
                    return;
                }

                // Walks the sibling chain from node. Only if, elif, else and state_block are
                // descended into through their first child, so a nested function body is left to
                // its own Scope.
                for( Node child = node; null != child; child = child.nextSibling() )
                {	
                    string name = child.getName();

                    string id = string.Empty;
                    if( name == "assign" )
                    {
                        // An assign without an id is skipped here; convAssign reports it when the
                        // node is converted.
                        if( child.getAttrValue("id", ref id) )
                        {
                            if( bGlobal_ )
                            {
                                // Global names get ids in first-seen order. Because the global
                                // scope collects before it converts, every top-level global is
                                // known before any function body is compiled.
                                if( parent_.getGlobalValueId(id) < 0 )
                                {
                                    parent_.addGlobalValue(id);
                                }
                            }
                            else
                            {
                                // Assigning to an argument reuses the argument's slot. Otherwise
                                // the first assignment fixes the local index, and later
                                // assignments to the same name keep it.
                                if( false == argValList_.ContainsKey(id) )
                                {
                                    if( false == localValList_.ContainsKey(id) )
                                    {
                                        localValList_.Add(id, localValList_.Count);
                                    }
                                }
                            }
                        }
                    }
                    else
                        if( name == "if" || name == "elif" || name == "else" || name == "state_block" )
                    {
                        // For if and elif, child 0 is the condition, so its siblings (block, elif,
                        // else) are walked as well.
                        collectAllValues(child.getChild(0));
                    }
                }
            }

            // 比較演算子
            bool isOperator(string name)
            {
                // Parent node kinds that consume a child's value. convMessage and convCall use
                // this to decide whether a result stays on the stack or the message is shown as a
                // statement.
                switch( name )
                {
                case "add":
                case "sub":
                case "mul":
                case "div":
                case "join":
                case "eq":
                case "ne":
                case "ll":
                case "le":
                case "gl":
                case "ge":
                case "assign":
                case "neg":
                case "logand":
                case "logor":
                    return true;
                }

                return false;
            }

            // ローカル短縮したid<->意味解決
            protected int getLocalValueId(string name)
            {
                // -1 when unknown; otherwise the index shifted by LocalValueStackOffsetProp, e.g.
                // the third local with offset K gives K+2.
                if( false == localValList_.ContainsKey(name) )
                {
                    return -1;
                }

                return localValList_[name] + BCInterpreterV100.LocalValueStackOffsetProp;
            }

            // 引数短縮したid<->意味解決
            protected int getArgumentValueId(string name)
            {
                // Returns INVALIDE_ARG_ID rather than -1 when the name is not an argument.
                if( false == argValList_.ContainsKey(name) )
                {
                    return INVALIDE_ARG_ID;
                }
                return argValList_[name];
            }

            uint getScopeCRC()
            {
                // CRC32 of the scope name with uint.MaxValue as the second argument. jumpTo and
                // addJumpToBcc both call it, so a jumpto instruction and the labels of its scope
                // carry the same prefix.
                return PMath.CRC32.compute(scopeName_, uint.MaxValue);
            }

            protected void convAssign(Node node)
            {
                string name = string.Empty;
                // The destination comes from the id attribute and the value from child 0.
                if( false == node.getAttrValue("id", ref name) )
                {
                    parent_.setException("Scope.convAssign", "assignタグ内にidが存在していません。", node);
                    bError_ = true;
                    return;
                }

                // pushを行うと、取得会場がglobal、local、引数のいずれかに分割されてしまうため、
                // x = 10の10はargで、宛先xはargにはならないため、すぐにローカルを取得して評価する。
                int nameID = getArgumentValueId(name);
                byte tokenType = 1; // ローカル
                
                // Destination resolution tries argument, then global, then local; unlike convVar
                // there is no constant fallback, so an unknown target is an error. In a function,
                // a name that is also a global resolves to the global even though collectAllValues
                // reserved a local index for it.
                if( nameID == INVALIDE_ARG_ID )
                {
                    nameID = parent_.getGlobalValueId(name);
                    tokenType = 2; // グローバル

                    if( nameID < 0 )
                    {
                        if( localValList_.ContainsKey(name) )
                        {
                            nameID = getLocalValueId(name);
                            tokenType = 1; // ローカル
                        }
                        else
                        {
                            parent_.setException("Scope.convAssign", "assignの左辺がグローバル、ローカル、引数いずれでもないと判定されました。", node);
                            bError_ = true;
                            return;
                        }
                    }
                }

                // The destination reference goes first, so the value ends up pushed above it for
                // CommandAssign. tokenType 1 marks a local or argument and 2 a global.
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, tokenType, (long)nameID);

                Node child = node.getChild(0);
                // With autoNext left on, any siblings of child 0 are converted as well.
                analyze(child);

                addByteCode(BCInterpreter.Command.CommandAssign, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
            }

            protected void convInteger(Node node)
            {
                long var = 0;
                // Parsed as a long with the current culture; the number itself becomes val.
                if( false == long.TryParse( node.getValue(), out var ) )
                {
                    parent_.setException("Scope.convInteger", "integerで整数変換に失敗しました。", node);
                    bError_ = true;
                    return;
                }
                
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)var);
            }

            protected void convNumber(Node node)
            {
                double var = 0.0;
                // Invariant culture with thousands separators allowed, so "1,000.5" parses as
                // 1000.5 whatever the machine's locale.
                if( false == double.TryParse( node.getValue(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var ) )
                {
                    parent_.setException("Scope.convNumber", "numberで小数変換に失敗しました。", node);
                    bError_ = true;
                    return;
                }
                
                // The double's IEEE bits travel in the long val, e.g. 1.5 becomes
                // 0x3FF8000000000000; dump reinterprets them for TypeFloat.
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeFloat, (byte)0, (long)System.BitConverter.DoubleToInt64Bits(var));
            }

            protected void convString(Node node)
            {
                string str = node.getValue();
                // Identical literals share one entry. Ids are 0-based in order of first use and
                // become positions in the serialized string table.
                int ptr = parent_.getConstStringId(str);
                if( ptr < 0 )
                {
                    ptr  = parent_.addConstString(str); // 定数文字列テーブルに登録
                }

                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeStrPtr, (byte)0, (long)(ptr)); // 通常文字列として定数文字列のポインタを登録
            }

            protected void convMessage(Node node, bool isArgumentPushing)
            {
                string id = string.Empty;
                if( false == node.getAttrValue("id", ref id) )
                {
                    parent_.setException("Scope.convMessage", "messageタグにid属性がありません。", node);
                    bError_ = true;
                    return;
                }

                // <file名>:<文字列Index>で来るので分割して抽出する
                string[] strSplited = id.Split(':');
                // An id such as "name:12" yields index 12. An id without exactly one colon fails,
                // and the part before the colon is not used.
                if( strSplited.Length != 2 )
                {
                    parent_.setException("Scope.convMessage", "idが<fileName>:<id>の書式になっていません。", node);
                    bError_ = true;
                    return;
                }

                int ptr = -1;
                // Only the text after the colon must parse as an int; it becomes the message
                // index.
                if( false == int.TryParse( strSplited[strSplited.Length-1], out ptr ) )
                {
                    parent_.setException("Scope.convMessage", "idがInt32に変換できません。", node);
                    bError_ = true;
                    return;
                }
                
                // Builds a string pointer into the Message table from 0 as the middle argument and
                // the parsed index.
                long tmpPtr = BCInterpreter.Stack.createStringPtr( BCInterpreter.Stack.TableType.Message, 0, ptr  );
                
                // Inside an argument list or as an operand the message is only pushed as a string
                // pointer. As a statement of its own it becomes CommandMessage.
                if( isArgumentPushing || true == isOperator( node.getParent().getName() ) )
                {
                    addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeStrPtr, (byte)0, (long)(tmpPtr)); // メッセージは文字列テーブルから引かせる。
                }
                else
                {
                    addByteCode(BCInterpreter.Command.CommandMessage, BCInterpreter.Type.TypeStrPtr, (byte)0, (long)(tmpPtr)); // メッセージは文字列テーブルから引かせる。
                }
            }

            protected void convVar(Node node)
            {
                string name = node.getValue();

                // 引数かどうか調べる。
                int nameID = getArgumentValueId(name);
                // Arguments use CommandPushArg with tokenType 1; every other kind below switches
                // to CommandPush.
                BCInterpreter.Command commandToken = BCInterpreter.Command.CommandPushArg;
                byte tokenType = 1; // ローカル

                if( nameID == INVALIDE_ARG_ID )
                {
                    // 引数ではないのでグローバルに変数表があるかどうか調べる。
                    nameID = parent_.getGlobalValueId(name);
                    commandToken = BCInterpreter.Command.CommandPush;
                    tokenType = 2; // グローバル

                    if( nameID < 0 )
                    {
                        // グローバルにもいないので、ローカルかどうか調べる
                        if( localValList_.ContainsKey(name) )
                        {
                            // ローカル短縮したid<->意味解決
                            nameID = getLocalValueId(name);
                            commandToken = BCInterpreter.Command.CommandPush;
                            tokenType = 1; // ローカル
                        }
                        else
                        {
                            // 引数、グローバル、ローカルのいずれでもない名前は定数テーブルに登録する
                            parent_.addConstValueId( name );
                            nameID = parent_.getConstValueId( name );
                            commandToken = BCInterpreter.Command.CommandPush;
                            // tokenType 3 marks a constant-table id, so an unresolved name never
                            // fails here. Constant ids use the same numbering base as globals, and
                            // only tokenType tells them apart.
                            tokenType = (byte)3; // 定数
                        }
                    }
                }
                
                addByteCode(commandToken, BCInterpreter.Type.TypeInt, tokenType, (long)nameID);
            }

            protected void convBool(Node node)
            {
                bool var = false;
                // bool.TryParse accepts "true" or "false" in any letter case and nothing else; the
                // result is pushed as the integer 1 or 0.
                if( false == bool.TryParse( node.getValue(), out var ) )
                {
                    parent_.setException("Scope.convInteger", "booleanで整数変換に失敗しました。", node);
                    bError_ = true;
                    return;
                }

                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, var ? 1 : 0);
            }

            protected void convJoin(Node node)
            {
                // Joining uses the same two-operand scheme as arithmetic, with CommandCat as the
                // operator.
                convOperate(node, BCInterpreter.Command.CommandCat);
            }

            protected void convOperate(Node node, BCInterpreter.Command opCmd)
            {
                Node left = node.getChild(0);
                if( null == left )
                {
                    parent_.setException("Scope.convOperate", "2項演算の左辺が存在しませんでした。", node);
                    bError_ = true;
                    return;
                }
                // autoNext is off, so the right operand, which is the left one's sibling, is not
                // emitted twice. The order is postfix: a - 2 gives push a, push 2, Sub.
                analyze(left, false);

                Node right = node.getChild(1);
                if( null == right )
                {
                    parent_.setException("Scope.convOperate", "2項演算の右辺が存在しませんでした。", node);
                    bError_ = true;
                    return;
                }
                analyze(right, false);

                addByteCode(opCmd, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
            }

            protected void convFunction(Node node)
            {
                // A function without a block child is rejected before anything is emitted.
                Node block = node.findChild("block");
                if( null == block )
                {
                    parent_.setException("Scope.convFunction", "functionタグの子ノードにblockタグがありませんでした。", node);
                    bError_ = true;
                    return;
                }

                Dictionary<string, int> argValList = new Dictionary<string, int>();
                {
                    Node argList = node.getChild(0);
                    int argNum = 0;
                    // Argument slots count up to ArgOffsetProp: with arguments x, y, z and offset
                    // A, x gets A-2, y gets A-1 and z gets A. Without an identifire_list the
                    // function has no arguments.
                    if( null != argList && argList.getName() == "identifire_list" )
                    {
                        argNum = argList.getChildCount();
                        for( int refCount = 0; refCount < argNum; refCount++ )
                        {
                            Node arg = argList.getChild(refCount);
                            argValList.Add( arg.getValue(), BCInterpreterV100.ArgOffsetProp - argNum + refCount + 1);
                        }
                    }
                }

                // bytecodeを抜けるため、前に飛ぶ命令を作る。
                int jumpLabel = jump(0);
                
                string name = string.Empty;
                // A missing id leaves the name empty, which then fails the format check below.
                node.getAttrValue("id", ref name);

                string[] nameSplited = name.Split(':');
                if( nameSplited.Length != 2 )
                {
                    parent_.setException("Scope.convFunction", "function名が<fileName>:<functionName>の書式になっていません。", node);
                    bError_ = true;
                    return;
                }

                // Uses the same convFuncName(name, argc) form as collectFunctions, so this key
                // matches the function table entry made there.
                name = BCInterpreter.convFuncName( name, argValList.Count );
                Scope func = new Scope(parent_, block, false, argValList, name);
                if( null == func )
                {
                    return;
                }
                // The function starts at the next instruction to be added, which is the frame Push
                // emitted by the nested scope's collectValues.
                parent_.addByteCodeList( name, byteCodeList_.Count );
                
                func.conv();
                // Errors in the nested scope are detected through the converter's shared Exception
                // state.
                if( parent_.Exception.isError() )
                {
                    bError_ = true;
                    return;
                }

                // 飛ぼうとしていた命令を更新し、正しく飛ばせるようにする。
                BCInterpreterV100.ByteCode byteCode;
        
                // The placeholder jump emitted before the body is replaced by a new instruction
                // with command code 21 and the index just past the body, so the enclosing code
                // runs straight past the definition.
                byteCode.command = 21;
                byteCode.type = BCInterpreter.Type.TypeInt;
                byteCode.bRef = (byte)0;
                byteCode.val = byteCodeList_.Count;
                byteCodeList_[jumpLabel] = byteCode;
            }

            /// <summary>
            /// Argument lists are consumed by convFunction, so meeting one here emits nothing.
            /// </summary>
            protected void convIdentifireList(Node node)
            {
            }

            protected void convBlock(Node node)
            {
                // Converts the block's whole statement chain through analyze's sibling walk.
                analyze(node.getChild(0));
            }

            protected void convCall(Node node, bool isArgumentPushing)
            {
                string name = string.Empty;
                if( false == node.getAttrValue("id", ref name) )
                {
                    parent_.setException("Scope.convCall", "idに関数名が定義されていません。", node);
                    bError_ = true;
                    return;
                }

                string prefix = string.Empty;
                // Both id and prefix are required; they form the function key together with the
                // argument count.
                if( false == node.getAttrValue("prefix", ref prefix) )
                {
                    parent_.setException("Scope.convCall", "prefixにファイル名が定義されていません。", node);
                    bError_ = true;
                    return;
                }

                // 次に戻るbytecodeを積む
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)0 );

                // 引数があるかどうか検査する -> bccの引数領域にコードを作らせる
                int argNum = 0;
                // Call layout: Push 0, the arguments, Push argNum, Call, then a Pop that clears
                // the frame.
                Node argList = node.getChild(0);
                if( null != argList )
                {
                    // Arguments are generated with isArgumentPushing set, so a message among them
                    // is pushed instead of shown. argNum is the list's direct child count.
                    analyze(argList, true, true);
                    argNum = argList.getChildCount();
                }
                
                // A call binds to an in-script definition only if this key equals the one
                // convFunction recorded in functionByteCodeList_. Otherwise link gives the entry
                // the out-of-script marker.
                name = BCInterpreter.convFuncName( prefix, name, argNum );

                // コールグラフ検査用スタック
                parent_.addFunction( name, parent_.isInscriptFunction(name) );

                // hook func時の検査用に積む
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)argNum );

                // ジャンプ先更新
                parent_.addCallByteCodeCount( name, byteCodeList_.Count );
                // The call was recorded at its own index just before being emitted. link later
                // replaces the val 0 with the function's table index.
                addByteCode(BCInterpreter.Command.CommandCall, BCInterpreter.Type.TypeInt, (byte)0, (long)0 );

                // 環境変数+返却先(bccの次)+引数+Exit時のPOP値
                int returnValNum = 0;
                // returnValNum is 1 only when the call stands alone as a statement. As an
                // argument, an operand, or the value of jumpto, return, if or elif, one result is
                // left on the stack for its consumer.
                string tmpName = node.getParent().getName();
                if( false == isArgumentPushing && false == isOperator( tmpName ) && tmpName != "jumpto" && tmpName != "return" && "if" != node.getParent().getName() && "elif" != node.getParent().getName() )
                {
                    returnValNum = 1;
                }

                // Example: a statement call with 2 arguments and CallerEnvVarStackNumProp E pops 2
                // + E + 1 values, while the same call in x = f(a, b) pops 2 + E.
                int num = argNum+BCInterpreterV100.CallerEnvVarStackNumProp+returnValNum;
                
                addByteCode(BCInterpreter.Command.CommandPop, BCInterpreter.Type.TypeInt, (byte)0, num );
            }

            protected void convValueList(Node node)
            {
                int  count = 0;
                // count only selects child 0 on the first pass; later elements come from
                // nextSibling.
                for( Node child = node.getChild(count); null != child; child = child.nextSibling(), count++ )
                {	
                    string name = child.getName();

                    long ptr = 0;
                    
                    BCInterpreter.Type commandType = BCInterpreter.Type.TypeInt;
                    
                    byte tokenType = 0; // 定数
                    
                    bool bAnalyze = true;
                    
                    // Literals and plain variables are emitted directly as one CommandPushArg
                    // each. Every other element is converted as a full expression with
                    // isArgumentPushing set.
                    switch( name )
                    {
                    case "string":
                        {
                            string str = child.getValue();
                            ptr = parent_.getConstStringId(str);
                            if( ptr < 0 )
                            {
                                ptr = parent_.addConstString(str); // 定数文字列テーブルに登録
                            }
                            
                            commandType = BCInterpreter.Type.TypeStrPtr;
                            tokenType = 0; // 定数
                            bAnalyze = false;
                        }
                        break;
                    case "integer":
                        {
                            int val;
                            // Unlike convInteger, an integer in a value list must fit in an int.
                            if( int.TryParse(child.getValue(), out val) )
                            {
                                ptr = val;
                            }
                            else
                            {
                                parent_.setException("Scope.convValueList", "value_list内のintergerで整数変換できませんでした。", node);
                                bError_ = true;
                                return;
                            }
                            
                            commandType = BCInterpreter.Type.TypeInt;
                            tokenType = 0; // 定数
                            bAnalyze = false;
                        }
                        break;
                    case "number":
                        {
                            double val;
                            if( double.TryParse(child.getValue(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out val) )
                            {
                                ptr = System.BitConverter.DoubleToInt64Bits(val);
                            }
                            else
                            {
                                parent_.setException("Scope.convValueList", "value_list内のnumberで小数変換できませんでした。", node);
                                bError_ = true;
                                return;
                            }
                            
                            commandType = BCInterpreter.Type.TypeFloat;
                            tokenType = 0; // 定数
                            bAnalyze = false;
                        }
                        break;
                    case "var":
                        {
                            string var = child.getValue();
                            
                            // An argument name uses its raw slot, while a local gets the offset
                            // index; both carry tokenType 1.
                            if( argValList_.ContainsKey(var) )
                            {
                                ptr = argValList_[var];
                                tokenType = 1; // 引数
                            }
                            else
                            {
                                ptr = parent_.getGlobalValueId(var);
                                tokenType = 2; // グローバル
                                if( ptr < 0 )
                                {
                                    // As in convVar, a name that is neither global nor local
                                    // becomes a constant-table entry with tokenType 3.
                                    if( localValList_.ContainsKey(var) )
                                    {
                                        // ローカル短縮したid<->意味解決
                                        ptr = getLocalValueId(var);
                                        tokenType = 1; // ローカル
                                    }
                                    else
                                    {
                                        parent_.addConstValueId( var );
                                        ptr = parent_.getConstValueId( var );
                                        tokenType = 3; // 定数
                                    }
                                }
                            }

                            commandType = BCInterpreter.Type.TypeInt;
                            bAnalyze = false;
                        }
                        break;
                    }
                    
                    if( bAnalyze )
                    {
                        // autoNext is off because this loop already visits each sibling.
                        analyze(child, false, true);
                    }
                    else
                    {
                        // Every direct element, globals and locals included, is emitted as
                        // CommandPushArg rather than CommandPush.
                        addByteCode(BCInterpreter.Command.CommandPushArg, commandType, tokenType, (long)ptr); // もし文字列が入った場合はポインタと解釈したい
                    }
                    
                }
            }

            protected void convIf(Node node)
            {
                // Expected children: condition, state_block, then an optional elif and/or else.
                Node cond = node.getChild(0);
                if( null == cond )
                {
                    parent_.setException("Scope.convIf", "if文に条件式が存在しません。", node);
                    bError_ = true;
                    return;
                }

                // The condition is converted alone; its siblings are the branches handled below.
                analyze(cond, false);

                // The target is patched at the end to the Label after the true block, which is
                // where elif or else code begins.
                int ifLabel = addByteCode(BCInterpreter.Command.CommandIf, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                Node true_ = node.getChild(1);
                // The true branch must be a state_block; anything else aborts conversion.
                if( null == true_ ||  true_.getName() != "state_block"  )
                {
                    parent_.setException("Scope.convIf", "if下にstate_blockが存在しませんでした。", node);
                    bError_ = true;
                    return;
                }

                List<int> jumpBccs = new List<int>();

                stateBlock(true_);

                // Ends the true block with a jump to the end Label, patched below.
                int jumpLabel  = addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                // Position the failing first condition branches to; elif or else code follows it
                // directly.
                int elseBlockLabel = addByteCode(BCInterpreter.Command.CommandLabel, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                // Child 2 may be an elif, whose further elifs hang inside it, and the next child
                // an else. With only an else, child 2 is inspected twice but converted once.
                if( node.getChild(2) != null )
                {
                    int childIndex = 2;
                    string nodeName = node.getChild(childIndex).getName();
                    if( "elif" == nodeName )
                    {
                        analyzeElse(node.getChild(childIndex), jumpBccs);
                        childIndex++;
                    }

                    if( node.getChild(childIndex) != null )
                    {
                        nodeName = node.getChild(childIndex).getName();
                        if( "else" == nodeName )
                        {
                            analyzeElse(node.getChild(childIndex), jumpBccs);
                        }
                    }
                    
                    // Any other node after the true block is rejected.
                    if( "else" != nodeName && "elif" != nodeName )
                    {
                        parent_.setException("Scope.convIf", "if文の下に不要なノードがあります。:" + nodeName, node.getChild(2));
                        bError_ = true;
                        return;
                    }
                    
                }

                // Full layout: cond, If→L1, true block, Jump→End, L1, elif cond, If→L2, elif
                // block, Jump→End, L2, else block, Jump→End, End.
                int ifEndLabel = addByteCode(BCInterpreter.Command.CommandLabel, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                // jumpの値をほんとのアドレスに書き換える
                {
                    BCInterpreterV100.ByteCode byteCode = byteCodeList_[jumpLabel];
                    byteCode.val = ifEndLabel;
                    byteCodeList_[jumpLabel] = byteCode;
                }
                {
                    BCInterpreterV100.ByteCode byteCode = byteCodeList_[ifLabel];
                    byteCode.val = elseBlockLabel;
                    byteCodeList_[ifLabel] = byteCode;
                }

                // Every branch-ending jump collected by elif and else targets the same End Label.
                for( int i=0; i<jumpBccs.Count; i++ )
                {
                    BCInterpreterV100.ByteCode byteCode = byteCodeList_[jumpBccs[i]];
                    byteCode.val = ifEndLabel;
                    byteCodeList_[jumpBccs[i]] = byteCode;
                }
            }

            void convElif(Node node, List<int> jumpBccs)
            {
                Node cond = node.getChild(0);
                if( null == cond )
                {
                    parent_.setException("Scope.convElif", "elif文に条件式が存在しません。", node);
                    bError_ = true;
                    return;
                }

                // Converted alone, like convIf's condition; the If emitted next is patched once
                // this elif's Label exists.
                analyze(cond, false);

                // 分岐先を保存しておき、最後のendで一緒にLabelを刺す
                int elifBlockLabelIdx = addByteCode(BCInterpreter.Command.CommandIf, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                Node true_ = node.getChild(1);
                if( null == true_ ||  true_.getName() != "state_block"  )
                {
                    parent_.setException("Scope.convElif", "elif下にstate_blockが存在しませんでした。", node);
                    bError_ = true;
                    return;
                }

                stateBlock(true_);

                // The jump's index goes into the shared list so convIf can point it at End once
                // End exists.
                jumpBccs.Add( addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)0) );

                // Where this elif's test branches when it fails, so the next elif or the else
                // follows.
                int elifBlockLabelVal = addByteCode(BCInterpreter.Command.CommandLabel, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                // ここで分岐先のidxを刺す
                BCInterpreterV100.ByteCode byteCode = byteCodeList_[elifBlockLabelIdx];
                byteCode.val = elifBlockLabelVal;
                byteCodeList_[elifBlockLabelIdx] = byteCode;

                // A further elif is nested as child 2 and converted recursively with the same jump
                // list.
                Node cascadeCond = node.getChild(2);
                if( null != cascadeCond )
                {
                    convElif(cascadeCond, jumpBccs);
                }
            }

            void convElse(Node node, List<int> jumpBccs)
            {
                Node true_ = node.getChild(0);
                if( null == true_ ||  true_.getName() != "state_block"  )
                {
                    parent_.setException("Scope.convElse", "else下にstate_blockが存在しませんでした。", node);
                    bError_ = true;
                    return;
                }

                stateBlock(true_);

                // Like the other branches, the else block ends with a jump to End, which convIf
                // patches.
                jumpBccs.Add( addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)0) );
            }

            void stateBlock(Node stateBlockNode)
            {
                Node block = stateBlockNode.getChild(0);

                // An empty state_block emits nothing.
                if( null != block)
                {
                    analyze(block);
                }
            }

            protected void convCompareOperate(Node node, BCInterpreter.Command command)
            {
                Node child = node.getChild(0);
                // Unlike convOperate, both operands come from one analyze call: autoNext on child
                // 0 also converts its sibling, then the comparison follows. For example, a == 3
                // gives push a, push 3, Eq.
                analyze(child);

                addByteCode(command, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
            }

            protected void convGoto(Node node)
            {
                Node gotoId = node.getChild(0);
                if( null  == gotoId)
                {
                    parent_.setException("Scope.convGoto", "gotoのlabelが指定されていません。", node);
                    bError_ = true;
                    return;
                }

                // The label must be a string literal node; its text plus the scope name forms the
                // key.
                if( "string" != gotoId.getName() )
                {
                    parent_.setException("Scope.convGoto", "gotoのlabel指定が文字列になっていません。ラベル名はダブルクォーテーションで括る必要があります。", node);
                    bError_ = true;
                    return;
                }
                
                string gotoString = scopeName_ + ":" + gotoId.getValue();
                if( gotoList_.ContainsKey( gotoString ) )
                {
                    // Records the index that the jump emitted below will occupy.
                    gotoList_[gotoString].Add(byteCodeList_.Count);
                }
                else
                {
                    // ここでやるゴーとが飛ぶ予定のbccを検索する。対になる先は後でつじつま合わせする
                    List<int> pushbcc = new List<int>();
                    pushbcc.Add(byteCodeList_.Count);
                    gotoList_.Add( gotoString, pushbcc );
                }

                // The -1 target is a placeholder that link replaces with the label's index.
                jump(-1);
            }

            protected void convJumpto(Node node)
            {
                Node jumptoId = node.getChild(0);
                if( null  == jumptoId)
                {
                    parent_.setException("Scope.convJumpto", "jumptoのlabelが指定されていません。", node);
                    bError_ = true;
                    return;
                }

                string jumptoName = jumptoId.getValue();

                // The child expression is converted like any value, and jumpTo adds an instruction
                // carrying only this scope's CRC. Unlike goto, no label lookup happens during
                // conversion.
                analyze(jumptoId);

                jumpTo();
            }

            protected void convLabel(Node node)
            {
                string id = string.Empty;
                if( false == node.getAttrValue("id", ref id) )
                {
                    parent_.setException("Scope.convLabel", "labelタグにラベル名となるidが指定されていません。", node);
                    bError_ = true;
                    return;
                }

                // <file名>:<label名>で来るので分割して抽出する
                string[] labelNameSplited = id.Split(':');
                // Only the text after the last colon is kept, e.g. "file:start" gives "start"; an
                // id without a colon is used whole.
                string labelName = labelNameSplited[labelNameSplited.Length-1];

                if( labelList_.ContainsKey(labelName) )
                {
                    parent_.setException("Scope.convLabel", "label名が<fileName>:<labelName>の書式になっていません。", node);
                    bError_ = true;
                    return;
                }

                // Registered at the index of the Label instruction added just below, under the
                // scope-qualified key that convGoto uses.
                labelList_.Add(scopeName_ + ":" + labelName, byteCodeList_.Count); // goto文のlinker用 共有名前空間
                // The same index is recorded for jumpto under a 64-bit CRC key built from scope
                // and label.
                addJumpToBcc( labelName, byteCodeList_.Count ); // jumpto文のlinker用に登録
                addByteCode(BCInterpreter.Command.CommandLabel, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
            }

            protected void convReturn(Node node)
            {
                // Only function bodies may return, because only they have a frame and a Pop for
                // the jump to reach.
                if( bGlobal_ )
                {
                    parent_.setException("Scope.convReturn", "グローバル領域にreturnがありました。", node);
                    bError_ = true;
                    return;
                }

                Node valueTag = node.getChild(0);
                // A return without a value child emits only CommandReturn and the jump. With
                // autoNext on, siblings of the value are converted too.
                analyze( valueTag );

                // Push値をargument[0]にInsertする
                addByteCode(BCInterpreter.Command.CommandReturn, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
                // 最後に飛んでほしいのでjump命令を積む
                returnJumpBccList_.Add( addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)0) );
            }

            protected void convNeg(Node node, bool isArgumentPushing)
            {
                // -1を左辺においておき、mul計算することで単項演算を実現
                addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)-1);

                Node child = node.getChild(0);
                if( null == child)
                {
                    parent_.setException("Scope.convNeg", "negタグの子ノードが存在していません。", node);
                    bError_ = true;
                    return;
                }
                // Example: -x gives push -1, push x, Mult. isArgumentPushing is passed through, so
                // a negated message inside an argument list is still pushed.
                analyze(child, false, isArgumentPushing);

                addByteCode(BCInterpreter.Command.CommandMult, BCInterpreter.Type.TypeInt, (byte)0, (long)0);
            }

            protected void convAndOr(Node node, bool isAnd)
            {
                // 左辺が存在しない場合は計算できないため、エラー
                if( null == node.getChild(0) )
                {
                    parent_.setException("Scope.convAndOr", isAnd ? "logand" : "logorタグの左辺ノードが存在していません。", node);
                    bError_ = true;
                    return;
                }
                // Short-circuit layout for a && b: a, If→F, b, If→F, Push 1, Jump End, F: Push 0,
                // End. For a || b the tests are Unless and the pushed values swap, so every path
                // pushes exactly one result.
                analyze(node.getChild(0), false);

                // 短絡処理。if文以下のところにContinueのラベルを置く
                int label = addByteCode(isAnd ? BCInterpreter.Command.CommandIf : BCInterpreter.Command.CommandUnless, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                // 右辺がないと比較できないのでエラー
                if( null == node.getChild(1) )
                {
                    parent_.setException("Scope.convAndOr", isAnd ? "logand" : "logorタグの右辺ノードが存在していません。", node);
                    bError_ = true;
                    return;
                }
                analyze(node.getChild(1), false);

                // Applies the same test to the right operand; both tests branch to the
                // short-circuit Push at label4.
                int label2 = addByteCode(isAnd ? BCInterpreter.Command.CommandIf : BCInterpreter.Command.CommandUnless, BCInterpreter.Type.TypeInt, (byte)0, (long)0);

                int label3 = addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)(isAnd ? 1 : 0));
                {
                    // label3+3 is the index after the final Push: label3 is the first Push, +1
                    // this Jump, +2 the other Push. These three instructions must therefore stay
                    // adjacent.
                    addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)(label3+3));
                }
                int label4 = addByteCode(BCInterpreter.Command.CommandPush, BCInterpreter.Type.TypeInt, (byte)0, (long)(isAnd ? 0 : 1));

                // ここで分岐先のidxを刺す
                BCInterpreterV100.ByteCode byteCode = byteCodeList_[label];
                // Both tests are patched only now, because label4 did not exist when they were
                // emitted.
                byteCode.val = label4;
                byteCodeList_[label] = byteCode;

                BCInterpreterV100.ByteCode byteCode2 = byteCodeList_[label2];
                byteCode2.val = label4;
                byteCodeList_[label2] = byteCode2;
            }

            protected int jump(int bcc)
            {
                // Returns the instruction index so callers can patch the target later.
                return addByteCode(BCInterpreter.Command.CommandJump, BCInterpreter.Type.TypeInt, (byte)0, (long)bcc);
            }

            protected void jumpTo()
            {
                // The scope CRC is cast to long into val, so it stays non-negative.
                uint prefixCRC = getScopeCRC();
                addByteCode(BCInterpreter.Command.CommandJumpTo, BCInterpreter.Type.TypeInt, (byte)0, (long)prefixCRC);
            }

            // jumpto用のcrc32でプレフィクスとラベル名のログを取る
            void addJumpToBcc(string labelName, int bcc)
            {
                // CRC32 of the bare label name with the same uint.MaxValue argument as
                // getScopeCRC.
                ulong labelNameCRC = PMath.CRC32.compute(labelName, uint.MaxValue);
                ulong prefixCRC = getScopeCRC();
                // Packs the scope CRC into the high 32 bits and the label CRC into the low 32,
                // e.g. 0x0000ABCD and 0x00001234 give 0x0000ABCD00001234.
                ulong key = prefixCRC << 32 | labelNameCRC;
                parent_.addJumpToBcc(key, bcc);
            }

            protected void analyzeElse(Node node, List<int> jumpBccs)
            {
                if( null != node )
                {
                    string name = node.getName();

                    // Sets the current source line so the branch's instructions are logged against
                    // it.
                    parent_.updateScriptLine(node);

                    switch( name )
                    {
                    case "elif":
                        convElif(node, jumpBccs);
                        break;
                    case "else":
                        convElse(node, jumpBccs);
                        break; 
                    }
                }
            }

            protected void analyze(Node node, bool autoNext=true, bool isArgumentPushing=false)
            {
                if( null != node )
                {
                    string name = node.getName();

                    // Every node entered moves curLine_ if it has a line attribute, before any of
                    // its instructions are added.
                    parent_.updateScriptLine(node);

                    // char型が多い場合はswitch文のほうがコストが低く削減になる
                    switch( name )
                    {
                    // Kinds not listed, such as top-level import nodes, emit nothing, but the walk
                    // still goes on to their siblings.
                    case "assign":		convAssign(node);				break;
                    case "integer":		convInteger(node);				break;
                    case "number":		convNumber(node);				break;
                    case "string":		convString(node);				break;
                    case "message":		convMessage(node, isArgumentPushing);	break;
                    case "var":			convVar( node );				break;
                    case "boolean":		convBool( node );				break;
                    case "join":		convJoin(node);					break;
                    case "add":			convOperate(node, BCInterpreter.Command.CommandAdd);	break;
                    case "sub":			convOperate(node, BCInterpreter.Command.CommandSub);	break;
                    case "mul":			convOperate(node, BCInterpreter.Command.CommandMult);	break;
                    case "div":			convOperate(node, BCInterpreter.Command.CommandDiv);	break;
                    case "function":	convFunction(node);				break;
                    case "identifire_list":	convIdentifireList(node);		break;
                    case "block":		convBlock(node);				break;
                    case "call":		convCall(node, isArgumentPushing);		break;
                    case "value_list":	convValueList(node);			break;
                    case "if":			convIf(node);					break;
                    case "eq":			convCompareOperate(node, BCInterpreter.Command.CommandEq);		break;
                    case "ne":			convCompareOperate(node, BCInterpreter.Command.CommandNeq);		break;
                    case "ll":			convCompareOperate(node, BCInterpreter.Command.CommandLL);		break;
                    case "le":			convCompareOperate(node, BCInterpreter.Command.CommandLE);		break;
                    case "gl":			convCompareOperate(node, BCInterpreter.Command.CommandGL);		break;
                    case "ge":			convCompareOperate(node, BCInterpreter.Command.CommandGE);		break;
                    case "goto":		convGoto(node);					break;
                    case "jumpto":		convJumpto(node);				break;
                    case "label":		convLabel(node);				break;
                    case "return":		convReturn(node);				break;
                    case "neg":			convNeg(node, isArgumentPushing);				break;
                    case "logand":		convAndOr(node, true);			break;
                    case "logor":	    convAndOr(node, false);			break;
                    }

                    // Stops before the next sibling once an error is flagged.
                    if( bError_ )
                    {
                        return;
                    }
                    
                    // Sibling statements are reached by recursion, one call level per statement;
                    // callers converting a single expression pass false.
                    if( autoNext )
                    {
                        Node next = node.nextSibling();
                        analyze(next);
                    }
                }
                else
                {	
                    return;
                }
            }
        }


        // Protected define / Public Method
        protected string scriptName_;

        Scope globalScope_;
        Node scriptTopNode_;
        /// <summary>
        /// Line of the node analyze entered most recently; each new instruction is logged against
        /// it.
        /// </summary>
        short curLine_;

        /// <summary>
        /// Global name to id, assigned from LocalValueStackOffsetProp upward in first-seen order.
        /// </summary>
        Dictionary<string, int> globalValList_ = new Dictionary<string, int>();
        /// <summary>
        /// Unresolved names to ids on the same numbering base as globals; tokenType keeps the two
        /// apart in instructions.
        /// </summary>
        protected Dictionary<string, int> constValList_ = new Dictionary<string, int>();
        /// <summary>
        /// String literal to a 0-based id. The ids have no gaps, which createByteCode relies on to
        /// place each string.
        /// </summary>
        Dictionary<string, int> constStringList_ = new Dictionary<string, int>();
        /// <summary>
        /// The single instruction stream that every Scope appends to.
        /// </summary>
        List<BCInterpreterV100.ByteCode> byteCodeObjList_ = new List<BCInterpreterV100.ByteCode>();
        /// <summary>
        /// Function key to the indices of its CommandCall instructions awaiting link.
        /// </summary>
        Dictionary<string, List<int>> functionCallList_ = new Dictionary<string, List<int>>();
        /// <summary>
        /// Function key to the index of its first instruction, for definitions converted in this
        /// script.
        /// </summary>
        Dictionary<string, int> functionByteCodeList_ = new Dictionary<string, int>();
        /// <summary>
        /// Every function known from a definition or a call; link rewrites the bcc of each entry.
        /// </summary>
        Dictionary<string, BCInterpreter.FunctionDefine> functionDict_ = new Dictionary<string, BCInterpreter.FunctionDefine>();
        /// <summary>
        /// Keys of functions defined in this script; only membership is used.
        /// </summary>
        Dictionary<string, int> inscriptFunctionDict_ = new Dictionary<string, int>();
        /// <summary>
        /// Function key to its position in the serialized function table, assigned by link.
        /// </summary>
        Dictionary<string, int> functionTableIndex_ = new Dictionary<string, int>();
        /// <summary>
        /// Packed scope and label CRC key to the index of the label's instruction.
        /// </summary>
        Dictionary<ulong, int> jumpToByteCodeList_ = new Dictionary<ulong, int>();
        List<string> importList_ = new List<string>();
        /// <summary>
        /// Pairs of instruction index and source line, added only when the line grows.
        /// </summary>
        List<BCInterpreter.LineTableData> scriptLineTable_ = new List<BCInterpreter.LineTableData>();
        
        
        /////////////////////////////////////////////////	Local Method	/////////////////////////////////////////////////

        // 派生クラスから文法バージョンを返して貰う
        virtual protected int getScriptSpecVersion()
        {
            return 0;
        }

        // 派生クラスからパースした結果のトップノードを返して貰う
        virtual protected Node getTopNode()
        {
            return null;
        }

        // 派生クラスから文法バージョン毎に使いたいクラスに差し替えさせる
        virtual protected Scope createNewScope(BCConverterTokenTree parent, Node topNode, Dictionary<string, int> argValList, string scopeName)
        {
            // The base returns null, which makes entry return before any output is produced.
            return null;
        }

        // スクリプトの基本変換処理
        protected override void entry()
        {
            // Read first because createByteCode writes it into the header.
            scriptSpecVersion_ = getScriptSpecVersion();
            scriptTopNode_ = getTopNode();
            // Without a tree nothing is written, not even a header.
            if( null == scriptTopNode_ )
            {
                return;
            }

            // The root node's name serves as the script name in the header and in error texts.
            scriptName_ = scriptTopNode_.getName();

            // A tree without children skips conversion but still serializes an image with empty
            // tables and no instructions.
            if( 0 < scriptTopNode_.getChildCount() )
            {
                // Imports and in-script functions are registered before any code is converted, so
                // functions defined later in the file already have table entries.
                collectImports( scriptTopNode_ );

                if( false == collectFunctions( scriptTopNode_ ) )
                {
                    bError_ = true;
                    return;
                }

                // The global scope receives no argument list.
                globalScope_ = createNewScope( this, scriptTopNode_, null, "___GLOBAL___" ); // 関数と重複しない名前を指定する
                if( null == globalScope_ )
                {
                    return;
                }
                
                globalScope_.conv();
                // Errors from any scope, nested ones included, are seen through the shared
                // Exception state.
                if( Exception.isError() )
                {
                    bError_ = true;
                    return;
                }
                
                // Runs only after all scopes finish, when every call site and every function start
                // is known.
                link();
            }
            
            // Also reached for an empty tree, producing an image with empty tables.
            createByteCode();
        }

        void collectImports( Node scriptTopNode )
        {
            Node child = scriptTopNode.getChild(0);
            while( null != child )
            {
                string name = child.getName();
                if( name == "import" )
                {
                    string id = string.Empty;
                    // A missing id is recorded as the empty string.
                    child.getAttrValue( "id", ref id );

                    // A duplicate import is rejected through setException, which throws.
                    if( false == addImportDict( id ) )
                    {
                        return;
                    }
                }

                child = child.nextSibling();
            }
        }

        int getGlobalValueId(string name)
        {
            if( false == globalValList_.ContainsKey(name) )
            {
                return -1;
            }

            return globalValList_[name];
        }

        bool addImportDict(string name)
        {
            // Import names must be unique within one script.
            if( importList_.Contains( name ) )
            {
                setException("Scope.addImportDict", "スクリプト内に同じ名前のimportがあります。");

                bError_ = true;
                return false;
            }

            importList_.Add(name);

            return true;
        }

        bool collectFunctions(Node scriptTopNode)
        {
            Node child = scriptTopNode.getChild(0);
            while( null != child )
            {
                string name = child.getName();
                // Only top-level function nodes are registered; functions defined inside other
                // bodies get table entries only through calls or addFunction.
                if(name == "function")
                {
                    string funcName = string.Empty;
                    child.getAttrValue("id", ref funcName);

                    string[] funcNameSplit = funcName.Split(':');
                    if( funcNameSplit.Length != 2 )
                    {
                        setException("Scope.collectFunctions", "関数名が<fileName>:<functionName>の書式になっていません。");
                        bError_ = true;
                        return false;
                    }

                    byte argNum = 0;
                    Node argList = child.getChild(0);
                    // argc stays 0 when child 0 is not an identifier list.
                    if( "identifire_list" == argList.getName() )
                    {
                        argNum = (byte)argList.getChildCount();
                    }

                    // Uses the same key form as convFunction, so the definition's start index and
                    // this entry meet in link.
                    funcName = BCInterpreter.convFuncName(funcName, argNum);
                    addInscriptFunction(funcName, argNum);
                }

                child = child.nextSibling();
            }

            return true;
        }

        bool addInscriptFunction(string name, byte argc)
        {
            // Two functions with the same key (name plus argument count) are rejected.
            if( inscriptFunctionDict_.ContainsKey(name) )
            {
                setException("Scope.addInscriptFunction", "スクリプト内に同名の関数があります。 ( functionName = )" + name);

                bError_ = true;
                return false;
            }

            inscriptFunctionDict_.Add(name, 0);

            // ここで使われていない関数テーブルが作られる

            BCInterpreter.FunctionDefine FunctionDefine = default(BCInterpreter.FunctionDefine);
            // -1 is a placeholder; link overwrites it from functionByteCodeList_ or with
            // outScriptFunctionBcc_g.
            FunctionDefine.bcc = -1;
            FunctionDefine.bInScript = true;
            FunctionDefine.name = name;
            FunctionDefine.argc = argc;

            functionDict_.Add(name, FunctionDefine);

            return true;
        }

        void createByteCode()
        {
            /////////////////////////////////////////////////
            // ConstString格納
            /////////////////////////////////////////////////

            // 固定文字列をid順に並び替え、長さ付きで格納
            List<byte> constStrings = new List<byte>();
            
            {
                // Inverts the id map into an array so strings are written in id order, each as an
                // int32 byte length followed by UTF-8 bytes.
                string[] tmpStrings = new string[constStringList_.Count];
                
                foreach( var constString in constStringList_ )
                {
                    tmpStrings[ constString.Value ] = constString.Key;
                }

                for( int i = 0; i < tmpStrings.Length; i++ )
                {
                    byte[] tmp = System.Text.Encoding.UTF8.GetBytes(tmpStrings[i]);
                    // On a little-endian platform "ab" becomes 2,0,0,0 then the two character
                    // bytes; BitConverter uses the platform byte order.
                    constStrings.AddRange(System.BitConverter.GetBytes(tmp.Length));
                    constStrings.AddRange(tmp);
                }
            }
            
            /////////////////////////////////////////////////
            // 関数テーブル格納
            /////////////////////////////////////////////////
            List<byte> functionTable = new List<byte>();
            // Entries are placed by functionTableIndex_ from link, so the serialized order matches
            // the indices patched into CommandCall.
            BCInterpreter.FunctionDefine[] functionTableSorted = new BCInterpreter.FunctionDefine[functionDict_.Count];
            {
                foreach(var func in functionDict_)
                {
                    int index = functionTableIndex_[func.Key];
                    functionTableSorted[index] = func.Value;
                }

                for(int i=0; i<functionTableSorted.Length; i++ )
                {
                    // Each record holds an in-script flag byte, the name's byte length, the UTF-8
                    // name, bcc and an argc byte (0xFF for functions seen only as calls).
                    functionTable.Add(functionTableSorted[i].bInScript?(byte)1:(byte)0);
                    byte[] tmp = System.Text.Encoding.UTF8.GetBytes(functionTableSorted[i].name);
                    functionTable.AddRange(System.BitConverter.GetBytes(tmp.Length));
                    functionTable.AddRange(tmp);
                    functionTable.AddRange(System.BitConverter.GetBytes(functionTableSorted[i].bcc));
                    functionTable.Add(functionTableSorted[i].argc);
                }
            }

            /////////////////////////////////////////////////
            // Import情報格納
            /////////////////////////////////////////////////
            List<byte> importBytes = new List<byte>();
            // Each import name is stored as its UTF-8 byte length followed by the bytes.
            for( int i=0; i<importList_.Count; i++ )
            {
                byte[] tmp = System.Text.Encoding.UTF8.GetBytes( importList_[i] );
                importBytes.AddRange(System.BitConverter.GetBytes(tmp.Length));
                importBytes.AddRange(tmp);
            }


            /////////////////////////////////////////////////
            // グローバル情報格納
            /////////////////////////////////////////////////
            List<byte> globalList = new List<byte>();
            // Each global record is id, byte length, then name; the id travels with the record, so
            // the enumeration order does not matter.
            foreach( var glb in globalValList_ )
            {
                int value = glb.Value;

                byte[] tmp = System.Text.Encoding.UTF8.GetBytes(glb.Key);
                int len = tmp.Length;
                
                globalList.AddRange(System.BitConverter.GetBytes(value));
                globalList.AddRange(System.BitConverter.GetBytes(len));
                globalList.AddRange(tmp);
            }


            /////////////////////////////////////////////////
            // 定数情報格納
            /////////////////////////////////////////////////
            List<byte> constValueList = new List<byte>();
            // Constants use the same record layout as globals.
            foreach( var const_ in constValList_ )
            {
                int value = const_.Value;

                byte[] tmp = System.Text.Encoding.UTF8.GetBytes(const_.Key);
                int len = tmp.Length;
                
                constValueList.AddRange(System.BitConverter.GetBytes(value));
                constValueList.AddRange(System.BitConverter.GetBytes(len));
                constValueList.AddRange(tmp);
            }


            /////////////////////////////////////////////////
            // スクリプト名格納
            /////////////////////////////////////////////////
            List<byte> scriptName = new List<byte>();
            scriptName.AddRange(System.BitConverter.GetBytes(scriptName_.Length));
            byte[] scriptNameBytes = System.Text.Encoding.UTF8.GetBytes(scriptName_);
            scriptName.AddRange(scriptNameBytes);


            /////////////////////////////////////////////////
            // スクリプト行数 格納
            /////////////////////////////////////////////////
            List<byte> scriptLineTable = new List<byte>();
            // One pair per table entry: instruction index, then source line.
            for( int i=0; i<scriptLineTable_.Count; i++ )
            {
                BCInterpreter.LineTableData lineData = scriptLineTable_[i];

                scriptLineTable.AddRange(System.BitConverter.GetBytes(lineData.byteCodeIdx));
                scriptLineTable.AddRange(System.BitConverter.GetBytes(lineData.scriptLine));
            }


            /////////////////////////////////////////////////
            // jumpto文のジャンプ先 格納
            /////////////////////////////////////////////////
            List<byte> jumptoBccs = new List<byte>();
            // Each jumpto target is the packed CRC key followed by the instruction index.
            foreach( var jumpToPoint in jumpToByteCodeList_ )
            {
                jumptoBccs.AddRange(System.BitConverter.GetBytes(jumpToPoint.Key));
                jumptoBccs.AddRange(System.BitConverter.GetBytes(jumpToPoint.Value));
            }


            /////////////////////////////////////////////////
            // ヘッダー格納
            /////////////////////////////////////////////////
            BCInterpreterV100.ScriptDataHeader header = new BCInterpreterV100.ScriptDataHeader();
            
            header.magic = 34234238;
            header.size = (int)0;
            header.version = scriptSpecVersion_;
            
            // The string table begins right after the header, so ScriptDataHeader.Size must equal
            // the bytes of the header writes below.
            header.constStringTableOffset = (int)(BCInterpreterV100.ScriptDataHeader.Size);
            header.constStringNum = constStringList_.Count;

            // Zero placeholders; the real offsets are filled in once all section sizes are known.
            header.byteCodeOffset = (int)0;
            // Assumes ByteCode.Size bytes per instruction; the loop at the end writes command,
            // type and bRef bytes plus val, and the two sizes must agree.
            header.byteCodeByteSize = (int)(byteCodeObjList_.Count*BCInterpreterV100.ByteCode.Size);

            header.functionNum = functionTableSorted.Length;

            header.importTableOffset = (int)0;
            header.importTableNum = importList_.Count;

            header.globalValueTableOffset = (int)0;
            header.globalValueTableNum = globalValList_.Count;

            header.constValueTableOffset = (int)0;
            header.constValueTableNum = constValList_.Count;

            header.scriptNameNum = scriptName_.Length;

            header.scriptLineTableOffset = (int)0;
            header.scriptLineTableNum = scriptLineTable_.Count;

            header.jumpToBccTableOffset = (int)0;
            header.jumpToBccTableNum = jumpToByteCodeList_.Count;

            // Each section starts where the previous one ends: with a header of H bytes, 12 bytes
            // of strings and a 30-byte function table, functions start at H+12 and imports at
            // H+42.
            header.functionTableOffset = header.constStringTableOffset+constStrings.Count;
            header.importTableOffset = header.functionTableOffset+functionTable.Count;

            header.globalValueTableOffset = header.importTableOffset+importBytes.Count;
            header.constValueTableOffset = header.globalValueTableOffset+globalList.Count;
            header.scriptNameOffset = header.constValueTableOffset+constValueList.Count;
            // The 4 accounts for the name's length prefix.
            header.scriptLineTableOffset = header.scriptNameOffset+4+header.scriptNameNum;
            header.jumpToBccTableOffset = header.scriptLineTableOffset+scriptLineTable.Count;

            // Instructions come last, after the jumpto table.
            header.byteCodeOffset = header.jumpToBccTableOffset+jumptoBccs.Count;

            // Total image size, the header included.
            header.size = (int)(BCInterpreterV100.ScriptDataHeader.Size
                +constStrings.Count
                +functionTable.Count
                +importBytes.Count
                +globalList.Count
                +constValueList.Count
                +scriptName.Count
                +scriptLineTable.Count
                +jumptoBccs.Count
                +BCInterpreterV100.ByteCode.Size*byteCodeObjList_.Count);


            /////////////////////////////////////////////////
            // 表を格納
            /////////////////////////////////////////////////

            // atomic型の値を書き込むヘルパー
            byteData_.AddRange(System.BitConverter.GetBytes(header.magic));
            byteData_.AddRange(System.BitConverter.GetBytes(header.size));
            byteData_.AddRange(System.BitConverter.GetBytes(header.version));
            // The write order here defines the header layout; the offsets above assume the
            // sections are appended below in the same order.
            byteData_.AddRange(System.BitConverter.GetBytes(header.constStringTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.constStringNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.byteCodeOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.byteCodeByteSize));
            byteData_.AddRange(System.BitConverter.GetBytes(header.functionTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.functionNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.importTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.importTableNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.globalValueTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.globalValueTableNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.constValueTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.constValueTableNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.scriptNameOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.scriptNameNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.scriptLineTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.scriptLineTableNum));
            byteData_.AddRange(System.BitConverter.GetBytes(header.jumpToBccTableOffset));
            byteData_.AddRange(System.BitConverter.GetBytes(header.jumpToBccTableNum));

            // 固定文字列を格納
            byteData_.AddRange( constStrings );

            // 検索用の関数テーブルを格納しておく
            byteData_.AddRange( functionTable );

            // Import情報を格納しておく
            byteData_.AddRange( importBytes );

            //globaltable
            byteData_.AddRange( globalList );

            //constValuetable
            byteData_.AddRange( constValueList );

            //script name table
            byteData_.AddRange( scriptName );

            // ログ取り中のテーブルを格納
            byteData_.AddRange( scriptLineTable );

            // jumpto文テーブル
            byteData_.AddRange( jumptoBccs );

            // ByteCodeを書き込み
            for( int i=0; i<byteCodeObjList_.Count; i++ )
            {
                // Each instruction is written as command byte, type byte, bRef byte, then val.
                BCInterpreterV100.ByteCode bs = byteCodeObjList_[i];

                byteData_.Add(bs.command);
                byteData_.Add((byte)bs.type);
                byteData_.Add(bs.bRef);
                byteData_.AddRange(System.BitConverter.GetBytes(bs.val));
            }
        }

        bool addGlobalValue(string name)
        {
            if( getGlobalValueId(name) < 0 )
            {
                // Ids start at LocalValueStackOffsetProp, e.g. the third global gets that offset +
                // 2; an existing name is left unchanged.
                globalValList_.Add(name, globalValList_.Count + BCInterpreterV100.LocalValueStackOffsetProp);
                return true;
            }

            return false;
        }

        Dictionary<string, int> getGlobalValList()
        {
            return globalValList_;
        }

        int getConstValueId(string name)
        {
            if( false == constValList_.ContainsKey(name) )
            {
                return -1;
            }
            
            return constValList_[name];
        }

        bool addConstValueId(string name)
        {
            if( getConstValueId(name) < 0 )
            {
                // Numbering matches addGlobalValue, so constant and global ids can coincide.
                constValList_.Add(name, constValList_.Count + BCInterpreterV100.LocalValueStackOffsetProp);
                return true;
            }
            
            return false;
        }

        Dictionary<string, int> getConstValueList()
        {
            return constValList_;
        }
        
        List<BCInterpreterV100.ByteCode> getByteCodeList()
        {
            return byteCodeObjList_;
        }

        int getConstStringId(string str)
        {
            if( false == constStringList_.ContainsKey(str) )
            {
                return -1;
            }
            
            return constStringList_[str];
        }
        
        int addConstString(string str)
        {
            if( false == constStringList_.ContainsKey(str) )
            {
                // New ids equal the current count, which keeps ids running 0..n-1 without gaps.
                int val = constStringList_.Count;
                constStringList_.Add(str, val);
                return val;
            }
            else
            {
                return constStringList_[str];
            }
        }

        void addByteCodeList( string name, int bcc)
        {
            // Dictionary.Add throws if the same function key is converted twice.
            functionByteCodeList_.Add(name, bcc);
        }

        // コールグラフへのbccの登録
        void addCallByteCodeCount( string funcName, int bcc )
        {
            // Each call site of a function is appended in emission order.
            if( functionCallList_.ContainsKey(funcName) )
            {
                functionCallList_[funcName].Add(bcc);// funcIDをひもづけ
            }
            else
            {
                List<int> bccs = new List<int>();
                bccs.Add(bcc);// funcIDをひもづけ
                functionCallList_.Add(funcName, bccs);
            }
        }
        
        // jumpto文用のbccを登録
        void addJumpToBcc(ulong key, int bcc)
        {
            // Dictionary.Add throws if the same packed key is registered twice.
            jumpToByteCodeList_.Add(key, bcc);
        }

        short getExceptionLine( short byteCode )
        {
            for( int i=0; i<scriptLineTable_.Count; i++ )
            {
                if( scriptLineTable_[i].byteCodeIdx >= byteCode )
                {
                    return scriptLineTable_[i].scriptLine;
                }
            }

            return -1;
        }

        void addFunction(string name, bool inScript)
        {
            // Existing entries, including in-script definitions from collectFunctions, are kept;
            // new entries come only from calls.
            if( functionDict_.ContainsKey( name ) )
            {
                return;
            }

            BCInterpreter.FunctionDefine func = default(BCInterpreter.FunctionDefine);
            func.name = name;
            func.bInScript = inScript;
            func.bcc = 0;
            // argc 0xFF is kept through link, while bcc 0 is replaced there.
            func.argc = 0xFF; // 不定引数

            functionDict_.Add(name, func);
        }

        bool isInscriptFunction(string name)
        {
            return inscriptFunctionDict_.ContainsKey(name);
        }
        
        // エラーログ機構
        void updateScriptLine(Node node)
        {
            string str = string.Empty;
            // A node without a line attribute leaves curLine_ unchanged.
            if( node.getAttrValue("line", ref str ) )
            {
                // An unparsable value sets curLine_ to 0, since TryParse zeroes its out parameter
                // on failure.
                short.TryParse( str, out curLine_);
            }
        }

        // bccとscriptLineを対応づけする
        void registScriptLine(short byteCodeIdx)
        {
            if( scriptLineTable_.Count == 0 || curLine_ > scriptLineTable_[ scriptLineTable_.Count - 1 ].scriptLine )
            {
                BCInterpreter.LineTableData lineData = new BCInterpreter.LineTableData();
                lineData.byteCodeIdx = byteCodeIdx;
                lineData.scriptLine = curLine_;
                scriptLineTable_.Add( lineData );
            }
        }

        // コールグラフ処理
        void link()
        {
            Dictionary<string, BCInterpreter.FunctionDefine> refFunctionDict = new Dictionary<string, BCInterpreter.FunctionDefine>();

            // 全部作られた後に関数テーブルを完成させる
            int count = 0;
            // Table indices follow this enumeration of functionDict_. functionTableIndex_ is only
            // filled here and Add throws on repeats, so link must run once.
            foreach( var item in functionDict_ )
            {
                string name = item.Key;
                BCInterpreter.FunctionDefine func = item.Value;

                if( functionByteCodeList_.ContainsKey(name) )
                {
                    // Defined in this script: bcc is the index of its first instruction.
                    func.bcc = functionByteCodeList_[name];
                }
                else
                {
                    // Seen only as a call: bcc becomes the out-of-script marker.
                    func.bcc = BCInterpreter.FunctionDefine.outScriptFunctionBcc_g;
                }

                refFunctionDict.Add( item.Key, func );

                functionTableIndex_.Add( name, count);

                count++;
            }
            // The rebuilt dictionary replaces the old one, because struct entries cannot be
            // modified in place during enumeration.
            functionDict_ = refFunctionDict;

            // CommandCallの未完成の飛び先を解決する
            foreach( var key in functionTableIndex_ )
            {
                if(functionCallList_.ContainsKey(key.Key))
                {
                    List<int> bccs = functionCallList_[key.Key];

                    for(int i=0; i<bccs.Count; i++)
                    {
                        // Recorded indices outside the instruction list are skipped.
                        if( 0 <= bccs[i] && bccs[i] < byteCodeObjList_.Count )
                        {
                            BCInterpreterV100.ByteCode byteCode = byteCodeObjList_[bccs[i]];
                            // A call's val becomes the function's table index, not its bcc.
                            byteCode.val = key.Value; // funcIDに置き換える
                            byteCodeObjList_[bccs[i]] = byteCode;
                        }
                    }
                }
            }
        }

        protected void setException( string functionName, string message, Node node = null )
        {
            string str = string.Empty;
            // With a node, the message gains the script name and that node's line.
            if( null != node)
            {
                str = "[ " + scriptName_ + " ( line = " + node.getScriptLine() + " ) ]";
            }

            Exception.setText( functionName, message + " " + str );
            // Always throws after recording the text, so conversion stops at the first reported
            // error.
            throw new System.Exception( Exception.getError() );
        }

        public override string  dump()
        {
            string ret = string.Empty;
            // Text listing of the tables and instructions, in the same orders used by
            // createByteCode.
            ret = "<<< " + scriptName_ + " >>>\n";

            ret += "*** Const String Table ***\n";
            {
                // id順に並び替え
                string[] constStringsSorted = new string[constStringList_.Count];
                foreach( var constString in constStringList_ )
                {
                    constStringsSorted[ constString.Value ] = constString.Key;
                }

                for( int i = 0; i < constStringsSorted.Length; i++ )
                {
                    ret += string.Format("{0}\t{1}\n", i, constStringsSorted[i] );
                }
            }

            ret += "*** Function Table ***\n";
            {
                BCInterpreter.FunctionDefine[] functionTable = new BCInterpreter.FunctionDefine[functionDict_.Count];
                foreach(var func in functionDict_)
                {
                    // Uses the positions link assigned, so the listing order matches the
                    // serialized function table.
                    int index = functionTableIndex_[func.Key];
                    functionTable[index] = func.Value;
                }
               

                for(int i=0; i<functionTable.Length; i++ )
                {
                    ret += string.Format("{0}\t{1}\t{2}\t{3}\n", new object[]{ i, functionTable[i].bInScript?"T":"F", functionTable[i].name, functionTable[i].bcc});
                }
                
                ret += "*** Import ***\n";
                for( int i=0; i<importList_.Count; i++ )
                {
                    ret += string.Format("{0}\t{1}\n", i, importList_[i] );
                }
                
                ret += "*** Global Value ***\n";
                foreach( var glb in globalValList_ )
                {
                    ret += string.Format("{0}\t{1}\n", glb.Value, glb.Key );
                }
                
                ret += "*** Byte Code ***\n";
                {
                    // Indexed by the type byte and by bRef: bRef 1 marks a local or argument
                    // reference, 2 a global and 3 a constant.
                    string[] TypeNameArray = { "null", "int", "dbl", "strptr" };
                    string[] RefArray = {"", "(ref)", "(global)", "(const)"};
                    for( int i=0; i<byteCodeObjList_.Count; i++)
                    {
                        BCInterpreterV100.ByteCode bs = byteCodeObjList_[i];

                        string commandName = BCInterpreter.getCommandName((BCInterpreter.Command)bs.command);
                        string typeName = TypeNameArray[ (byte)bs.type ];
                        string refType = RefArray[bs.bRef];
                        string val = string.Empty;

                        switch(bs.type)
                        {
                        case BCInterpreter.Type.TypeFloat:
                            // Float constants are shown by reinterpreting val's bytes as a
                            // little-endian double.
                            val = ByteToValue.toDouble(System.BitConverter.GetBytes(bs.val),0,ByteToValue.Endian.EndianLittle).ToString();
                            break;
                        default:
                            val = bs.val.ToString();
                            break;
                        }
                        
                        ret += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\n", i, commandName, typeName, val, refType );

                    }
                }

            }

            return ret;
        }
    }
}
