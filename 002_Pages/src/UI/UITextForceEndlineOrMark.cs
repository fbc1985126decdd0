/*
 * Rewrites a Text so that each span wrapped in BEGIN_TAG and END_TAG either follows the preceding
 * text after a mark, or starts on a new line when it would not fit on the current one. The text
 * before the first BEGIN_TAG starts the result. For each later piece, the code lays out prefix + "
 * " + span, and a wrap after the prefix selects "\n" over the mark. The piece is then appended
 * without its END_TAG, and the whole result is rewrapped with explicit newlines before the next
 * piece. The final string, with all tags removed, is written to target.text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace UI
{

public static class UITextForceEndlineOrMark
{
    public const string BEGIN_TAG = "<FORCE_ENDLINE_OR_MARK>";
    public const string END_TAG = "</FORCE_ENDLINE_OR_MARK>";

    public static void fix(Text target, string mark = " ")
    {
        // This works from the target's current text.
        fix(target.text, target, mark);
    }

    public static void fix(string srcStr, Text target, string mark = " ")
    {
        // Splitting with None keeps empty entries, so "a<B>x</E>y" gives "a" and "x</E>y".
        var strArray = srcStr.Split(new string[] { BEGIN_TAG }, StringSplitOptions.None);

        // The layout uses the rect's current size, so the rect should already have its final size.
        var genSet = target.GetGenerationSettings(target.rectTransform.rect.size);

        string fixedStr = string.Empty;
        bool isFirstPiece = true;
        foreach (var str in strArray)
        {
            // Only the leading piece is taken as plain text, even when it is empty.
            if (isFirstPiece)
            {
                isFirstPiece = false;
                fixedStr = str;
                continue;
            }

            // The first element is the tagged span, and any text after END_TAG follows it. With no
            // END_TAG, the whole piece counts as the span.
            var wordsArray = str.Split(new string[] { END_TAG }, StringSplitOptions.None);

            var calcedStr = calcWrappedString(fixedStr + " " + wordsArray[0], genSet);
            bool isAlreadyFeed = false;
            // This scans the measured string from the prefix's length onward for a line break,
            // which shows that the span wrapped.
            for (int i = fixedStr.Count(); i < calcedStr.Length && !isAlreadyFeed; ++i)
            {
                isAlreadyFeed = calcedStr[i] == '\n' || calcedStr[i] == '\r';
            }

            // With the default mark " ", a span that would break across lines is pushed whole onto
            // a new line, and otherwise it is joined with a space.
            fixedStr += isAlreadyFeed ? "\n" : mark;

            foreach (var words in wordsArray)
            {
                fixedStr += words;
            }

            // Rewrapping after each piece means the next measurement starts from the text as it is
            // actually laid out.
            fixedStr = calcWrappedString(fixedStr, genSet);
        }

        target.text = fixedStr;  
    }

    private static IList<UILineInfo> calcWrappedLines(string text, TextGenerationSettings setting)
    {
        // The capacity is at least 1, so an empty string still gets a valid generator.
        var textGen = new TextGenerator(Math.Max(1, text.Length));
        textGen.Populate(text, setting);

        return textGen.lines;
    }

    private static string calcWrappedString(string text, TextGenerationSettings setting)
    {
        // This walks the source characters and inserts '\n' where each generator line after the
        // first begins. It drops every '\n' and '\r' in the source, so an original break survives
        // only where the generator also starts a line there.
        var wrappedLines = calcWrappedLines(text, setting);

        var wrappedStr = string.Empty;
        int charIdx = 0;
        int wrappedLineIdx = 1;
        foreach (var c in text)
        {
            if (wrappedLines.Count != wrappedLineIdx)
            {
                if (wrappedLines[wrappedLineIdx].startCharIdx == charIdx)
                {
                    ++wrappedLineIdx;
                    wrappedStr += '\n';
                }
            }
            // charIdx counts dropped characters too, so it stays in step with startCharIdx. For
            // "ab\ncd", the lines start at 0 and 3, the '\n' at 2 is dropped, and a '\n' is
            // emitted before 'c', giving "ab\ncd".
            ++charIdx;

            switch (c)
            {
                case '\n':
                case '\r': continue;
            }

            wrappedStr += c;
        }

        return wrappedStr;        
    }
}

}
