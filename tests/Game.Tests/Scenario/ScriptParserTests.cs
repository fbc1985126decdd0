/*
 * Parses short scripts and checks the XML tree that Parser builds. parse asserts that process
 * succeeds, showing the parser's ErrorMessage if it fails, and returns the parser so the test can
 * read its XmlDoc. Statements are the children of the document element's first child.
 */
using System.IO;
using Script;
using Xunit;

namespace Game.Tests.Scenario
{
    // Script.Parser reads a script's text through the project's Lexer into the syntax tree that Script.Interpreter runs.
    public class ScriptParserTests
    {
        static Parser parse(string text)
        {
            var parser = new Parser();
            Assert.True(parser.process("t", new StringReader(text), new Messages()), parser.ErrorMessage);
            return parser;
        }

        [Fact]
        public void AnAssignmentKeepsMultiplicationAboveAdditionAndACallCarriesItsArguments()
        {
            var block = parse("x = 1 + 2 * 3\nf(x, 4)\n").XmlDoc.DocumentElement.FirstChild;
            Assert.Equal("x", block.FirstChild.Attributes["id"].Value);
            // Precedence shows in the nesting: mul is a child of add, so 2 * 3 is grouped first.
            Assert.Equal("<add><integer>1</integer><mul><integer>2</integer><integer>3</integer></mul></add>", block.FirstChild.InnerXml);
            var call = block.ChildNodes[1];
            Assert.Equal("f", call.Attributes["id"].Value);
            // A call's first child is a value_list holding its arguments in order; a variable
            // argument becomes a var node.
            Assert.Equal("<value_list><var>x</var><integer>4</integer></value_list>", call.FirstChild.OuterXml);
        }

        [Fact]
        public void AMissingClosingParenthesisFailsWithALine()
        {
            var parser = new Parser();
            // The unclosed call makes process return false rather than throw, and ErrorMessage
            // names the line.
            Assert.False(parser.process("t", new StringReader("f(1\n"), new Messages()));
            Assert.Contains("line", parser.ErrorMessage);
        }
    }
}
