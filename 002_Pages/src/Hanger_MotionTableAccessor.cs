/*
 * Chooses motion names for short and long weapons by testing table rows, each holding four small
 * condition expressions over the equipped items. The constructor parses every row's column strings
 * into expression trees once. Trees in the same column share one variable object per name. Each
 * row goes into a common rule set or a per-actress set, both kept in descending priority. eval
 * writes the current item values into those shared variables, then walks the common and
 * per-actress lists together by priority. It takes the first row whose four conditions all hold.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Hanger_MotionTableAccessor : MsgPackTable.Hanger_MotionTableAccessorBase
{
	/// <summary>
	/// Reached through Singleton&lt;T&gt;. eval writes shared variable objects and then reads them,
	/// so calls on one instance must not interleave.
	/// </summary>
	public static Hanger_MotionTableAccessor Instance { get { return Singleton<Hanger_MotionTableAccessor>.Instance; } }
	//--------------------------------------
	public struct EvalResult
	{
		/// <summary>
		/// Motion name of the first matching short-weapon row; stays null when no row matched.
		/// </summary>
		public string motNameWepShort;
		/// <summary>
		/// Motion name of the first matching long-weapon row; also stays null when the short-weapon
		/// search found nothing, since eval then returns early.
		/// </summary>
		public string motNameWepLong;
	}

	//--------------------------------------
	// ルール定義
	private abstract class Expression { public abstract object eval(); }
	/// <summary>
	/// Constant leaf holding one of three things: a double from a numeric literal, a uint CRC32
	/// from a quoted literal, or true for an empty condition.
	/// </summary>
	private class ExprVal : Expression
	{
		public readonly object value;
		public ExprVal(object value) { this.value = value; }
		public override object eval() { return this.value; }
		public override string ToString() { return this.value.ToString(); }
	}
	/// <summary>
	/// Variable leaf keyed by the CRC32 of its name. One instance is shared by every tree in a
	/// column that uses the name, so one setValue updates them all. Value is null until first set.
	/// </summary>
	private class ExprVar : Expression
	{
		public readonly uint nameHash;
		public ExprVar(uint nameHash) { this.nameHash = nameHash; }
		public object Value { get; private set; }
		public void setValue( object val ) { this.Value = val; }
		public override object eval() { return this.Value; }
		public override string ToString() { return "ver:" + this.nameHash + "(" + this.Value.ToString() + ")"; }
	}
	private class ExprTwoExpr : Expression
	{
		public enum	Ope
		{
			Equal,
			Greater,
			GreaterEq,
			Less,
			LessEq,
			Or,
			And,
		}
		public readonly ExprTwoExpr.Ope		ope;
		public readonly Expression			lh;
		public readonly Expression			rh;
		public ExprTwoExpr( ExprTwoExpr.Ope ope, Expression lh, Expression rh )
		{
			this.ope	= ope;
			this.lh		= lh;
			this.rh		= rh;
		}
		/// <summary>
		/// Comparisons convert both sides to double first. Or and And cast each side to bool and
		/// short-circuit. Any exception, such as a null or non-bool operand, is reported through
		/// Diagnostics.Error.warn and the node returns null. That null then fails the cast in the
		/// parent node, so one failure climbs the tree as a chain of warnings.
		/// </summary>
		public override object eval()
		{
			try {
				switch( ope ){
				case Ope.Equal:		return PMath.NumericalConvert.ToDouble(this.lh.eval()) == PMath.NumericalConvert.ToDouble(this.rh.eval());
				case Ope.Greater:	return PMath.NumericalConvert.ToDouble(this.lh.eval())  > PMath.NumericalConvert.ToDouble(this.rh.eval());
				case Ope.GreaterEq:	return PMath.NumericalConvert.ToDouble(this.lh.eval()) >= PMath.NumericalConvert.ToDouble(this.rh.eval());
				case Ope.Less:		return PMath.NumericalConvert.ToDouble(this.lh.eval())  < PMath.NumericalConvert.ToDouble(this.rh.eval());
				case Ope.LessEq:	return PMath.NumericalConvert.ToDouble(this.lh.eval()) <= PMath.NumericalConvert.ToDouble(this.rh.eval());
				case Ope.Or:		return (bool)this.lh.eval() || (bool)this.rh.eval();
				case Ope.And:		return (bool)this.lh.eval() && (bool)this.rh.eval();
				default:			throw new System.InvalidProgramException( "operator is undefined: " + this.ope );
				}
			} catch( Exception err ){
				Diagnostics.Error.warn( "[expression tree] exception is occurred:\n" + this.ToString() + "\n-------------------\n" + err.Message + "\n" + err.StackTrace );
				return null;
			}
		}
		/// <summary>
		/// Renders infix text without parentheses for the warning message, so nesting cannot be
		/// seen in the output.
		/// </summary>
		public override string ToString()
		{
			string rs = this.lh.ToString() + " ";
			switch( this.ope ){
			case Ope.Equal:		rs += "=="; break;
			case Ope.Greater:	rs += ">"; break;
			case Ope.GreaterEq:	rs += ">="; break;
			case Ope.Less:		rs += "<"; break;
			case Ope.LessEq:	rs += "<="; break;
			case Ope.Or:		rs += "||"; break;
			case Ope.And:		rs += "&&"; break;
			default:			rs += "???(" + (int)this.ope + ")"; break;
			}
			return rs + " " + this.rh.ToString();
		}
	}
	/// <summary>
	/// One table row for one motion type: a priority, the motion name it yields, and one condition
	/// per equipment slot.
	/// </summary>
	private class RuleLine
	{
		public readonly float			priority;
		public readonly string			motName;
		public readonly Expression		ruleWepShort;
		public readonly Expression		ruleWepLong;
		public readonly Expression		ruleArmEquip;
		public readonly Expression		ruleLegEquip;
		public RuleLine( float priority, string motName, Expression ruleWepShort, Expression ruleWepLong, Expression ruleArmEquip, Expression ruleLegEquip )
		{
			this.priority		= priority;
			this.motName		= motName;
			this.ruleWepShort	= ruleWepShort;
			this.ruleWepLong	= ruleWepLong;
			this.ruleArmEquip	= ruleArmEquip;
			this.ruleLegEquip	= ruleLegEquip;
		}
		/// <summary>
		/// All four slot conditions must be true, and evaluation stops at the first false one. A
		/// null tree or a null node result throws on the call or the unboxing cast. That exception
		/// is caught, so the row counts as not matching.
		/// </summary>
		public bool eval()
		{
			try {
				return	(bool)this.ruleWepShort.eval() &&
						(bool)this.ruleWepLong.eval() &&
						(bool)this.ruleArmEquip.eval() &&
						(bool)this.ruleLegEquip.eval();
			} catch( Exception err ){
				Diagnostics.Error.warn( "[expression tree] exception is occurred: " + err.Message );
				return false;
			}
		}
	}
	/// <summary>
	/// Rule lists for one exclusive actress id, or for id 0 when the rows apply to everyone.
	/// </summary>
	private class Rules
	{
		/// <summary>
		/// Index 0 holds WepShort rows and index 1 WepLong rows, matching the MotionType values;
		/// each list is kept in descending priority.
		/// </summary>
		public readonly LinkedList<RuleLine>[] lines;
		public readonly uint exActId;
		public Rules( uint exActressId )
		{
			this.exActId = exActressId;
			this.lines = new LinkedList<RuleLine>[] {
				new LinkedList<RuleLine>(),
				new LinkedList<RuleLine>(),
			};
		}
		public enum MotionType
		{
			WepShort,
			WepLong,
		}
		/// <summary>
		/// Inserts before the first node whose priority is not greater than the new line's, which
		/// keeps the list descending. A newer line goes ahead of older lines of equal priority.
		/// Example: [5, 3] plus 4 gives [5, 4, 3]; plus 3 gives [5, 3 new, 3 old]; plus 1 appends
		/// at the end.
		/// </summary>
		public void addLine( MotionType motType, RuleLine line )
		{
			LinkedList<RuleLine> lines = this.lines[(int)motType];
			for( LinkedListNode<RuleLine> node=lines.First; node!=null; node=node.Next ){
				if( line.priority < node.Value.priority )	{ continue; }
				lines.AddBefore( node, line );
				return;
			}
			lines.AddLast( line );
		}
	}
	/// <summary>
	/// Rules from rows whose exclusive actress id is 0; consulted on every eval call.
	/// </summary>
	private readonly Rules	allActRules_;
	/// <summary>
	/// Rules keyed by non-zero exclusive actress id, each created when the first row for that id is
	/// read.
	/// </summary>
	private readonly Dictionary<uint, Rules>	eachActRules_;
	/// <summary>
	/// One variable cache per condition column: short weapon, long weapon, arm equipment and leg
	/// equipment. The same name, such as rarity, therefore refers to a different item in each
	/// column.
	/// </summary>
	private readonly Dictionary<uint,ExprVar>	exprVarWS_;
	private readonly Dictionary<uint,ExprVar>	exprVarWL_;
	private readonly Dictionary<uint,ExprVar>	exprVarAE_;
	private readonly Dictionary<uint,ExprVar>	exprVarLE_;
	/// <summary>
	/// Fills one column's variables from an item id and the actress id. It is built in the
	/// constructor so that the name hashes are computed once.
	/// </summary>
	private readonly System.Action<Dictionary<uint,ExprVar>,uint,uint>	setExprVarCore_;

	//--------------------------------------
	// ルール生成(構文木生成)
	private static class GenerateExpression
	{
		/// <summary>
		/// A token. Mode 0 is operand text, '=' is ==, '&lt;' and '&gt;' are strict comparisons,
		/// 10000 plus '&lt;' or '&gt;' marks &lt;= or &gt;=, '|' is || and '&amp;' is &amp;&amp;.
		/// The offset keeps the two-character comparisons distinct from the strict ones.
		/// </summary>
		private struct Node
		{
			public int		mode;
			public string	data;
		}
		/// <summary>
		/// Binary tree built from the token list: leaves hold operands, and inner nodes hold an
		/// operator with both sides.
		/// </summary>
		private class OpeTreeNode
		{
			public Node				node;
			public OpeTreeNode		lhOp;
			public OpeTreeNode		rhOp;
		}
		/// <summary>
		/// Parse state read by the helper methods. generate resets it at the start of each call, so
		/// one parse must finish before another begins.
		/// </summary>
		private	static			String					src;
		private	static			int						nlBgn		= 0;
		private	static			int						mode		= 0;
		private	static			List<Node>				nl			= new List<Node>();
		private static			OpeTreeNode				ot;

		/// <summary>
		/// Tokenizes src, splits the tokens into a tree by operator precedence, and converts that
		/// tree to Expression objects, registering variables in varCache. If any step throws, the
		/// error is passed to Diagnostics.Error.stop and null is returned.
		/// </summary>
		public static Expression generate( string src, Dictionary<uint, ExprVar> varCache )
		{
			GenerateExpression.src = src;
			nlBgn			= 0;
			mode			= 0;
			nl				= new List<Node>();
			try {
				generateNL();
				ot = generateOT( 0, nl.Count );
				return convertOT2Expr( ot, varCache );
			} catch( Exception err ){
				Diagnostics.Error.stop( err.Message + "\n" + err.StackTrace );
				return null;
			}
		}

		/// <summary>
		/// Adds a token of len characters starting at nlBgn, trimmed, so spaces around operands and
		/// operators are ignored.
		/// </summary>
		private static void addNL( int mode, int len )
		{
			nl.Add(
				new Node {
					mode	= mode,
					data	= src.Substring( nlBgn, len ).Trim()
				}
			);
		}
		/// <summary>
		/// State machine over characters. Mode 0 collects operand text; an operator character ends
		/// the operand and opens an operator token, which the next character completes. Example:
		/// "rarity&gt;=3" gives rarity, &gt;= and 3, while "rarity&gt;3" gives rarity, &gt; and 3,
		/// with '3' closing the one-character operator. A lone '=', '|' or '&amp;' followed by
		/// anything else throws.
		/// </summary>
		private static void generateNL()
		{
			for( int loop=0; loop<src.Length; ++loop ){
				char c = src[loop];

				// 数値指定
				if( c == '=' ){
					// 状態０：通常の切り出し
					if( mode == 0 ){
						addNL( mode, loop - nlBgn );
						mode = c;
						nlBgn = loop;
					// 状態「=」：演算子の終端
					} else if( mode == '=' || mode == '<' || mode == '>' ){
						// Closes ==, or turns a pending '<' or '>' into the two-character <= or >=
						// form, offset by 10000.
						addNL( ( mode == '=' ? mode : mode + 10000 ), loop - nlBgn + 1 );
						mode = 0;
						nlBgn = loop + 1;
					// 状態「!<|&」：エラー
					}else {
						throw new Exception( "invalid expression. index=" + loop + ", src=" + src );
					}

				// 範囲指定
				} else if( c == '<' || c == '>' ){
					// 状態０：通常の切り出し
					if( mode == 0 ){
						addNL( mode, loop - nlBgn );
						mode = c;
						nlBgn = loop;
					// 状態「=<>|&」：エラー
					}else {
						// A '<' or '>' right after any operator character throws, so forms such as
						// =< or << are rejected.
						throw new Exception( "invalid expression. index=" + loop + ", src=" + src );
					}

				// 論理演算子
				} else if( c == '|' || c == '&' ){
					// 状態０：通常の切り出し
					if( mode == 0 ){
						addNL( mode, loop - nlBgn );
						mode = c;
						nlBgn = loop;
					// 状態
					} else if( mode == c ){
						addNL( mode, loop - nlBgn + 1 );
						mode = 0;
						nlBgn = loop + 1;
					// 状態「=!<|&」：エラー
					}else {
						throw new Exception( "invalid expression. index=" + loop + ", src=" + src );
					}

				// 上記以外
				} else {
					// 状態０：なにもしない
					if( mode == 0 ){
						// do nothing.

					// 数値の終端
					} else if( mode == '<' || mode == '>' ){
						// A non-operator character ends a strict < or >. nlBgn stays on this
						// character because it starts the next operand.
						addNL( mode, loop - nlBgn );
						mode = 0;
						nlBgn = loop;

					// 状態「=!|&」：エラー
					}else {
						throw new Exception( "invalid expression. index=" + loop + ", src=" + src );
					}
				}
			}

			// 最終終端
			addNL( mode, src.Length - nlBgn );
		}
		/// <summary>
		/// Splits the token range [nlBgn, nlEnd) at the leftmost token of the first operator kind
		/// found in the order ||, &amp;&amp;, &lt;, &gt;, &lt;=, &gt;=, ==. So || binds loosest, ==
		/// binds tightest, and a chain of one operator groups to the right. Example: rarity &gt;= 3
		/// &amp;&amp; id == 5 splits at &amp;&amp; into (rarity &gt;= 3) and (id == 5). A one-token
		/// range is a leaf, and an empty range, such as one left by a trailing operator, throws.
		/// The nlBgn parameter hides the static field of the same name.
		/// </summary>
		private static OpeTreeNode generateOT( int nlBgn, int nlEnd )
		{
			// 末端
			if( nlBgn == nlEnd - 1 ){
				OpeTreeNode rnt = new OpeTreeNode();
				rnt.node = nl[nlBgn];
				return rnt;
			}

			// 演算子の優先順位による分割
			foreach( int targetMode in new int[] { '|', '&', '<', '>', 10000+'<', 10000+'>', '=' } ){
				for( int loop=nlBgn; loop<nlEnd; ++loop ){
					if( nl[loop].mode != targetMode )		{ continue; }
					OpeTreeNode rnt = new OpeTreeNode();
					rnt.lhOp = generateOT( nlBgn, loop );
					rnt.rhOp = generateOT( loop+1, nlEnd );
					rnt.node = nl[loop];
					return rnt;
				}
			}
			throw new System.InvalidProgramException( "invalid node list : operator is not found. src=" + src );
		}
		/// <summary>
		/// Leaves become constants or shared variables; inner nodes become ExprTwoExpr with both
		/// sides converted recursively. An empty leaf, as from an empty column string, is constant
		/// true, so that column always matches.
		/// </summary>
		private static Expression convertOT2Expr( OpeTreeNode node, Dictionary<uint, ExprVar> varCache )
		{
			// 葉部分
			if( node.node.mode == 0 ){
				// 空っぽだったら無条件で採用
				if( node.node.data.Length == 0 )		{ return new ExprVal(true); }
				char ch = node.node.data[0];
				// 数値パラメータ
				if( '0' <= ch  &&  ch <= '9' ){
					// Only text starting with a digit becomes a number; any other unquoted text,
					// including text starting with a sign, is treated as a variable name.
					return new ExprVal( double.Parse( node.node.data ) );
				// 文字列リテラル
				} else if( ch == '"' ){
					// A quoted literal becomes the CRC32 of its text with the first and last
					// characters dropped.
					return new ExprVal( PMath.CRC32.compute( node.node.data.Substring( 1, node.node.data.Length-2 ) ) );
				// 変数パラメータ
				} else {
					// Reusing the cached ExprVar means every rule in this column reads the value
					// that setExprVarCore_ writes for this name.
					uint hash = PMath.CRC32.compute( node.node.data );
					ExprVar rnt;
					if( !varCache.TryGetValue( hash, out rnt ) ){
						rnt = new ExprVar( hash );
						varCache.Add( hash, rnt );
					}
					return rnt;
				}
			// 枝部分
			} else {
				ExprTwoExpr.Ope	ope;
				switch( node.node.mode ){
				case '=':	ope = ExprTwoExpr.Ope.Equal;	break;
				case '>':	ope = ExprTwoExpr.Ope.Greater;	break;
				case '<':	ope = ExprTwoExpr.Ope.Less;		break;
				case 10000+'>':	ope = ExprTwoExpr.Ope.GreaterEq;	break;
				case 10000+'<':	ope = ExprTwoExpr.Ope.LessEq;		break;
				case '|':	ope = ExprTwoExpr.Ope.Or;		break;
				case '&':	ope = ExprTwoExpr.Ope.And;		break;
				default:	throw new System.ArgumentException( "mode is not operator:" + node.node.mode );
				}
				return new ExprTwoExpr( ope, convertOT2Expr( node.lhOp, varCache ), convertOT2Expr( node.rhOp, varCache ) );
			}
		}
	}

	//--------------------------------------
	// 実際の参照ハンドラ
	public Hanger_MotionTableAccessor() : base( "hanger_motion", false )
	{
		// setExprVarのデータ核をキャッシュ
		uint rarityHash		= PMath.CRC32.compute( "rarity" );
		uint idHash			= PMath.CRC32.compute( "id" );
		uint isPrivateHash	= PMath.CRC32.compute( "isPrivate" );
		// For one item id, rarity is 0 for id 0 and the catalog rarity otherwise, and id is the id
		// itself. isPrivate is false for id 0 or for categories other than weapons and arm or leg
		// equipment. For those categories it is whether the item's actress id equals actId. Only
		// names already in the column's cache are written, so unused names trigger no lookups.
		this.setExprVarCore_ = delegate( Dictionary<uint,ExprVar> varList, uint id, uint actId )
			{
				CatalogTableAccessor	ctA = Singleton<CatalogTableAccessor>.Instance;
				ExprVar					elem;
				if( varList.TryGetValue( rarityHash, out elem ) ){	elem.setValue( id == 0 ? 0 : ctA.get(id).rarity ); }
				if( varList.TryGetValue( idHash, out elem ) ){	elem.setValue( id ); }
				if( varList.TryGetValue( isPrivateHash, out elem ) ){
					if( id == 0 )	{ elem.setValue( false ); }
					else {
						switch( ctA.get(id).category ){
						case CatalogTableAccessor.Category.WeaponS:
						case CatalogTableAccessor.Category.WeaponL:
							elem.setValue( actId == Singleton<Weapon_BaseTableAccessor>.Instance.getActressId(id)  ); break;
						case CatalogTableAccessor.Category.EquipA:
						case CatalogTableAccessor.Category.EquipL:
							elem.setValue( actId == Singleton<Equipment_BaseTableAccessor>.Instance.getActressId(id) ); break;
						default:	elem.setValue( false ); break;
						}
					}
				}
			}
		;

		// テーブルデータの解釈と、変数のキャッシュへの登録
		this.allActRules_	= new Rules( 0 );
		this.eachActRules_	= new Dictionary<uint, Rules>();
		this.exprVarWS_		= new Dictionary<uint, ExprVar>();
		this.exprVarWL_		= new Dictionary<uint, ExprVar>();
		this.exprVarAE_		= new Dictionary<uint, ExprVar>();
		this.exprVarLE_		= new Dictionary<uint, ExprVar>();
		// Each row yields one RuleLine, with its four columns parsed into their own caches. The
		// row goes into the common set when its exclusive actress id is 0, and otherwise into that
		// id's set, created on demand.
		foreach( uint key in this.HashKeys ){
			RuleLine ruleLine = new RuleLine(
					getPriority( key ),
					getName( key ),
					GenerateExpression.generate( getRuleWepShort( key ), this.exprVarWS_ ),
					GenerateExpression.generate( getRuleWepLong( key ), this.exprVarWL_ ),
					GenerateExpression.generate( getRuleArmEquip( key ), this.exprVarAE_ ),
					GenerateExpression.generate( getRuleLegEquip( key ), this.exprVarLE_ ) );

			uint exActressId = getExActressId( key );
			Rules rules;
			if( exActressId == 0 ){
				rules = this.allActRules_;
			} else if( !this.eachActRules_.TryGetValue( exActressId, out rules ) ){
				rules = new Rules( exActressId );
				this.eachActRules_.Add( exActressId, rules );
			}
			// getMode is cast to MotionType, so 0 files the row under WepShort and 1 under
			// WepLong.
			rules.addLine( (Rules.MotionType)getMode( key ), ruleLine );
		}
	}
	/// <summary>
	/// actressId feeds the isPrivate checks, while exActressId only selects which per-actress rule
	/// set is merged with the common one.
	/// </summary>
	public EvalResult eval( uint actressId, uint exActressId, uint wepShort, uint wepLong, uint armEquip, uint legEquip )
	{
		EvalResult rnt = new EvalResult();
		
		// 変数定義更新
		this.setExprVarCore_( this.exprVarWS_, wepShort, actressId );
		this.setExprVarCore_( this.exprVarWL_, wepLong, actressId );
		this.setExprVarCore_( this.exprVarAE_, armEquip, actressId );
		this.setExprVarCore_( this.exprVarLE_, legEquip, actressId );

		// 演算
		for( int loop=0; loop<2; ++loop ){
			LinkedListNode<RuleLine>	lpAll  = this.allActRules_.lines[loop].First;
			LinkedListNode<RuleLine>	lpEach;
			Rules						each;
			if( this.eachActRules_.TryGetValue( exActressId, out each ) ){
				lpEach = each.lines[loop].First;
			} else {
				lpEach = null;
			}
			// Merges the two descending lists by priority, taking the common list on ties, and
			// stops at the first matching row. Example: common [10 A, 0 B] and per-actress [10 C,
			// 5 D] are tried in the order A, C, D, B.
			for( ;; ){
				// 演算対象を決定
				RuleLine target;
				if( lpAll == null ){
					if( lpEach == null ){
						// Running out of rules reports the error and returns at once, so a miss on
						// pass 0 also leaves the long-weapon name null.
						Diagnostics.Error.stop( "no one rule is muched" );	// 何もデータがないのは致命的
						return rnt;
					}
					target		= lpEach.Value;
					lpEach		= lpEach.Next;
				} else if( lpEach == null ){
					target		= lpAll.Value;
					lpAll		= lpAll.Next;
				} else if( lpAll.Value.priority < lpEach.Value.priority ){	// 同じ優先度だったら、Allのほうを優先
					target		= lpEach.Value;
					lpEach		= lpEach.Next;
				} else {
					target		= lpAll.Value;
					lpAll		= lpAll.Next;
				}

				// 演算実行
				if( target.eval() ){
					if( loop == 0 ){
						rnt.motNameWepShort = target.motName;
					} else {
						rnt.motNameWepLong	= target.motName;
					}
					break;
				}
			}
		}
		return rnt;
	}
}
