using System.Collections;
using System.Collections.Generic;
using System.Xml;
using FunctionUtil;
using Kite;
using Xunit;

namespace Game.Tests.Scenario
{
    // A Kite script of the test's own, as the XML token tree that BCConverterXMLTree reads, compiled to
    // byte code and run by the V100 interpreter over several play() calls (one a frame).
    public class KiteScriptTests
    {
        static string call(string id, string args = "")
        {
            return "<call id=\"" + id + "\" prefix=\"t\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        static BCInterpreter compile(string body)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<root scriptSpecVersion=\"100\"><t>" + body + "</t></root>");
            var conv = new BCConverterXMLTree();
            conv.init(doc);
            byte[] bytes = conv.conv();
            Assert.False(conv.Exception.isError(), conv.Exception.getError());

            var builder = new BCInterpreterBuilder();
            var interpreter = builder.createInterpreter(bytes);
            Assert.True(interpreter.init(bytes));
            string error = string.Empty;
            Assert.True(interpreter.importLink(builder, ref error), error);
            return interpreter;
        }

        static List<string> run(BCInterpreter interpreter, long count, out int plays)
        {
            var marks = new List<string>();
            var binder = new FunctionBinder();
            binder.bindSA("getCount", (ScrArg add) => ScrArg.ret(add.I64 + count));
            binder.bindSA("mark", (ScrArg s) => marks.Add(s.Str));
            binder.bindSAE("wait", (ScrArg frames) => waitFrames(frames.I32, marks));
            var mediator = new FunctionCallMediator();
            mediator.add("test", binder);
            interpreter.setFunctionCallMediator(mediator);

            plays = 0;
            BCInterpreter.State state;
            do {
                state = interpreter.play();
                ++plays;
            } while (state == BCInterpreter.State.StateContinue && plays < 100);
            Assert.True(BCInterpreter.State.StateEnd == state, interpreter.getErrorStr() + " marks=" + string.Join(",", marks));
            return marks;
        }

        static IEnumerator waitFrames(int frames, List<string> marks)
        {
            for (int i = 0; i < frames; ++i) {
                marks.Add("frame");
                yield return null;
            }
            yield return 7L;
        }

        const string Script =
            "<assign id=\"n\">" + "<call id=\"getCount\" prefix=\"t\"><value_list><integer>2</integer></value_list></call>" + "</assign>"
            + "<if><eq><var>n</var><integer>3</integer></eq>"
            + "<state_block>" + "<call id=\"mark\" prefix=\"t\"><value_list><string>three</string></value_list></call>" + "</state_block>"
            + "<else><state_block>" + "<call id=\"mark\" prefix=\"t\"><value_list><var>n</var></value_list></call>" + "</state_block></else></if>"
            + "<assign id=\"w\">" + "<call id=\"wait\" prefix=\"t\"><value_list><integer>2</integer></value_list></call>" + "</assign>"
            + "<call id=\"mark\" prefix=\"t\"><value_list><var>w</var></value_list></call>";

        [Fact]
        public void ScriptCallsBoundFunctionsBranchesOnTheResultAndWaitsForACoroutine()
        {
            int plays;
            var marks = run(compile(Script), 1, out plays);
            Assert.Equal(new[] { "three", "frame", "frame", "7" }, marks);
            Assert.True(plays >= 3);

            marks = run(compile(Script), 5, out plays);
            Assert.Equal(new[] { "7", "frame", "frame", "7" }, marks);
        }

        [Fact]
        public void CallToAnUnboundFunctionStopsWithAnError()
        {
            var interpreter = compile(call("missing"));
            interpreter.setFunctionCallMediator(new FunctionCallMediator());
            Assert.Equal(BCInterpreter.State.StateError, interpreter.play());
        }
    }
}
