/*
 * A recursive-descent parser. process pulls tokens from the Lexer one at a time through next and
 * parses each line into one statement element under script/block. Expressions descend through
 * binaryOperators_g level by level down to unary and primary. Every statement carries its starting
 * line and, except gosub, the script name as prefix. A syntax error is thrown as FormatException
 * and turned into ErrorMessage with the line of the last token read. process then returns false,
 * and XmlDoc holds only the statements finished before the error.
 */
using System.Xml;

namespace Script
{
	/// <summary>
	/// スクリプトのテキストをLexerで読み、Interpreterが実行する構文木(XmlDocument)を作ります.
	/// Tokens are told apart by their text (yytext / Yylval), apart from the kinds the Lexer's actions fix:
	/// 0 end, '\n', 258 float, 261 string, 263 message.
	/// </summary>
	public class Parser
	{
		private const int FLOAT = 258;
		private const int STRING = 261;
		private const int MESSAGE = 263;

		// 優先順位の低い順に: 演算子, タグ名.
		private static readonly string[][] binaryOperators_g = {
			new[] { "||", "logor" },
			new[] { "&&", "logand" },
			new[] { "==", "eq", "!=", "ne" },
			new[] { "<=", "le", ">=", "ge", "<", "ll", ">", "gl" },
			new[] { "&", "join" },
			new[] { "+", "add", "-", "sub" },
			new[] { "*", "mul", "/", "div", "%", "mod" },
		};

		public object Yylval { get; set; }
		public string ErrorMessage { get; private set; }
		public XmlDocument XmlDoc { get; private set; }

		private Lexer lexer_;
		private string name_;
		private Messages messages_;
		private int token_;
		private string text_;
		private int savedToken_ = -1;
		private string savedText_;
		private int line_;

		public bool process(string name, System.IO.TextReader reader, Messages messages)
		{
			name_ = name;
			messages_ = messages;
			XmlDoc = new XmlDocument();
			XmlNode block = XmlDoc.AppendChild(XmlDoc.CreateElement("script")).AppendChild(XmlDoc.CreateElement("block"));
			lexer_ = new Lexer(reader);
			lexer_.Token = this;
			try {
				// Blank lines are skipped. Every other line must be one statement followed by a
				// line break or the end of input.
				for (next(); token_ != 0;) {
					if (token_ != '\n') {
						block.AppendChild(statement());
						expect("\n");
					} else {
						next();
					}
				}
			} catch (System.FormatException e) {
				ErrorMessage = "error: " + e.Message + " file = " + name + " line = " + line_;
				return false;
			}
			return true;
		}

		private void next()
		{
			// A token pushed back by back is returned first, before anything is read from the
			// Lexer.
			if (savedToken_ >= 0) {
				token_ = savedToken_;
				text_ = savedText_;
				savedToken_ = -1;
				return;
			}
			Yylval = null;
			line_ = Lexer.Line;   // the line the token starts on; reading a line break counts it
			Yytoken token = lexer_.yylex();
			if (token == null) {
				throw new System.FormatException("unexpected end of file");
			}
			token_ = token;
			text_ = Yylval != null ? Yylval.ToString() : lexer_.yytext();
		}

		// 読み過ぎたトークンを戻す.
		private void back(int token, string text)
		{
			// Only one token can be pushed back. The current token is saved, and the given token
			// and text take its place until the next call to next.
			savedToken_ = token_;
			savedText_ = text_;
			token_ = token;
			text_ = text;
		}

		private bool isWord(string word)
		{
			// String and message tokens never count as words, so a quoted "goto" is not read as
			// the keyword.
			return token_ != STRING && token_ != MESSAGE && text_ == word;
		}

		private bool accept(string word)
		{
			if (isWord(word) == false) {
				return false;
			}
			next();
			return true;
		}

		private void expect(string word)
		{
			// At the end of input no line break is required, so the last line need not end with
			// one.
			if (token_ == 0 && word == "\n") {
				return;
			}
			if (accept(word) == false) {
				throw new System.FormatException("'" + word + "' expected: " + text_);
			}
		}

		private string identifier()
		{
			if (token_ == STRING || token_ == MESSAGE || text_.Length == 0 || (char.IsLetter(text_[0]) == false && text_[0] != '_')) {
				throw new System.FormatException("identifier expected: " + text_);
			}
			string name = text_;
			next();
			return name;
		}

		// "*name" または "name".
		private string labelName()
		{
			if (text_.Length > 1 && text_[0] == '*') {
				string name = text_.Substring(1);
				next();
				return name;
			}
			accept("*");
			return identifier();
		}

		private XmlElement create(string tag, string text = null)
		{
			XmlElement e = XmlDoc.CreateElement(tag);
			if (text != null) {
				e.InnerText = text;
			}
			return e;
		}

		private XmlElement create(string tag, XmlNode child)
		{
			XmlElement e = create(tag);
			e.AppendChild(child);
			return e;
		}

		private XmlElement statement()
		{
			string line = Lexer.Line.ToString();
			XmlElement e;
			// A label is "*name" as a single token, or "*" followed by a name. String and message
			// tokens are excluded.
			if (isWord("*") || (text_.Length > 1 && text_[0] == '*' && token_ != STRING && token_ != MESSAGE)) {
				e = create("label");
				e.SetAttribute("id", labelName());
			} else if (accept("goto")) {
				e = create("goto", create("id", labelName()));
			} else if (accept("gosub")) {
				e = create("gosub");
				e.SetAttribute("id", labelName());
			} else if (accept("exitsub")) {
				e = create("exitsub");
			} else if (accept("return")) {
				e = create("return", expression(0));
			} else if (accept("import")) {
				e = create("import");
				e.SetAttribute("id", token_ == STRING ? text_ : identifier());
				if (token_ == STRING) {
					next();
				}
			} else if (accept("if")) {
				// The body follows the condition on the same line as a single statement. else
				// wraps the statement after it in its own element.
				e = create("if", expression(0));
				e.AppendChild(statement());
			} else if (accept("else")) {
				e = create("else", statement());
			} else if (accept("function")) {
				e = function();
			} else if (token_ != STRING && token_ != MESSAGE && text_.Length > 0 && char.IsLetter(text_[0]) && isKeyword() == false) {
				string name = identifier();
				if (accept(":")) {
					e = create("label");
					e.SetAttribute("id", name);
				} else if (accept("=")) {
					e = create("assign", expression(0));
					e.SetAttribute("id", name);
				} else {
					// When the name is neither a label nor an assignment, it is pushed back with
					// kind 0 and the current token is saved behind it. primary then reads the name
					// again through identifier, so f(1) still parses as a call.
					back(0, name);
					e = expression(0);
				}
			} else {
				e = expression(0);
			}
			e.SetAttribute("line", line);
			if (e.Name != "gosub") {
				e.SetAttribute("prefix", name_);
			}
			return e;
		}

		private bool isKeyword()
		{
			return isWord("true") || isWord("false");
		}

		// function name(a, b) [=] 式  →  <function id="file:name"><式/><identifirelist>..</identifirelist></function>
		private XmlElement function()
		{
			XmlElement e = create("function");
			// The id joins the script name and the function name with a colon, e.g. main:add. The
			// body expression comes before the parameter list.
			e.SetAttribute("id", name_ + ":" + identifier());
			XmlElement parameters = create("identifirelist");
			expect("(");
			while (accept(")") == false) {
				if (parameters.HasChildNodes) {
					expect(",");
				}
				parameters.AppendChild(create("identifire", identifier()));
			}
			accept("=");
			e.AppendChild(expression(0));
			e.AppendChild(parameters);
			return e;
		}

		private XmlElement expression(int level)
		{
			if (level == binaryOperators_g.Length) {
				return unary();
			}
			XmlElement lhs = expression(level + 1);
			string[] operators = binaryOperators_g[level];
			// After each match, i is set to -2 so the scan restarts at the first operator of the
			// level. This makes operators on the same level left-associative: 1-2-3 becomes
			// sub(sub(1,2),3).
			for (int i = 0; i < operators.Length; i += 2) {
				if (isWord(operators[i])) {
					next();
					XmlElement e = create(operators[i + 1], lhs);
					e.AppendChild(expression(level + 1));
					lhs = e;
					i = -2;
				}
			}
			return lhs;
		}

		private XmlElement unary()
		{
			// Minus binds tighter than any binary operator, so -a*b becomes mul(neg(a), b).
			if (accept("-")) {
				return create("neg", unary());
			}
			return primary();
		}

		private XmlElement primary()
		{
			XmlElement e;
			string text = text_;
			if (token_ == FLOAT) {
				e = create("float", text);
			} else if (token_ == STRING) {
				e = create("string", text);
			} else if (token_ == MESSAGE) {
				e = create("message");
				e.SetAttribute("id", messages_.add(name_, text));
			} else if (isKeyword()) {
				e = create("boolean", text);
			} else if (accept("(")) {
				e = expression(0);
				expect(")");
				return e;
			} else if (text.Length > 0 && char.IsDigit(text[0])) {
				// A token starting with a digit is a number. With a dot it becomes number,
				// otherwise integer: 12 gives integer and 1.5 gives number.
				e = create(text.Contains(".") ? "number" : "integer", text);
			} else {
				return call(identifier());
			}
			next();
			return e;
		}

		// name(引数, ..) → <call id="name" prefix="file"><value_list>..</value_list></call>; name → <var>
		private XmlElement call(string name)
		{
			if (accept("(") == false) {
				return create("var", name);
			}
			XmlElement e = create("call");
			e.SetAttribute("id", name);
			e.SetAttribute("prefix", name_);
			XmlElement args = create("value_list");
			while (accept(")") == false) {
				if (args.HasChildNodes) {
					expect(",");
				}
				args.AppendChild(expression(0));
			}
			// A call with no arguments has no value_list child at all.
			if (args.HasChildNodes) {
				e.AppendChild(args);
			}
			return e;
		}
	}
}
