/*
 * Inserts line breaks into a `UITextEx`'s text so each line fits the rect width read at `Start`.
 * The text is split into words, and when the Japanese rule is on these splits keep digit runs
 * together and avoid breaking before closing punctuation or after opening brackets. Each word is
 * measured by writing it into the component and reading `preferredWidth`, and a break goes before
 * the word that overflows. `Update` reformats whenever the displayed text differs from the last
 * result. `forceSetFormatedText` called before `Start` parks the text in `preText_` until the
 * component is found.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UI
{
    [RequireComponent(typeof(UITextEx))]
    public class AutoLineFeedForUITextEx : MonoBehaviourEx
    {
        UITextEx text_;

        [SerializeField]
        bool useJapaneseRule_ = true;

        /// <summary>
        /// Read once in `Start`; later size changes are not picked up.
        /// </summary>
        float width_;
        string formatedText_;
        private string preText_;

        static readonly char[] noHeadChars_g = ",)]｝、）〕〉》」』】〙〗〟’”｠»ァィゥェォッャュョヮヵヶっぁぃぅぇぉっゃゅょゎ‐゠–〜ー?!！？‼⁇⁈⁉・:;/。.".ToCharArray();
        static readonly char[] noTailChars_g = "(（[｛〔〈《「『【〘〖〝‘“｟«".ToCharArray();
        static readonly char[] numChars_g = "0123456789.,０１２３４５６７８９．，".ToCharArray();

        void Start()
        {
            text_ = GetComponent<UITextEx>();
            width_ = text_.rectTransform.sizeDelta.x;
        }

        // Update( 毎フレーム更新 )でテキストの変更に追従する
        void Update()
        {
            // Text set before `Start` found the component is applied on the first `Update` after
            // it.
            if (preText_ != null)
            {
                if (text_ != null)
                {
                    formatedText_ = getFormatedText(preText_);
                    text_.text = formatedText_;
                    preText_ = null;
                }
            }
            else if (formatedText_ == null || formatedText_ != text_.text)
            {
                formatedText_ = getFormatedText(text_.text);
                text_.text = formatedText_;
            }
        }

        float getTextWidth(UITextEx text, string msg)
        {
            // Overwrites the component's text as a side effect, so callers must assign the final
            // text afterwards, as the formatting path does.
            text.text = msg;
            return text.preferredWidth;
        }

        public void forceSetFormatedText(string msg){
            if( text_ == null ){
                preText_ = msg;
                return;
            }
            formatedText_ = getFormatedText( msg );
            text_.text = formatedText_;
        }

        // 日本語自動改行用文字幅測定
        string getFormatedText(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return string.Empty;
            }

            // 単語ごとに幅を測定するので、膨大な文字列は重い。
            // 改行する文章に関しては出来るだけスクリプトを使わないようにするのが良いだろう
            msg = msg.Replace("\\n", Environment.NewLine);

            StringBuilder ret = new StringBuilder();

            float currentWidth = 0f;

            foreach (string word in getWordList(msg))
            {
                // Added before the newline check; a newline word then resets the running width to
                // 0.
                currentWidth += getTextWidth(text_, word);
                if (word == Environment.NewLine)
                {
                    currentWidth = 0;
                }
                else if (currentWidth > width_)
                {
                    // The overflowing word starts a new line and the width restarts at that word
                    // alone. A word wider than the rect still stays whole, and if the first word
                    // overflows the result begins with a break.
                    ret.Append(Environment.NewLine);
                    currentWidth = getTextWidth(text_, word);
                }

                ret.Append(word);
            }
            return ret.ToString();
        }

        // 独自調査の日本語改行ルールの実装
        // 単語毎に文字列を格納して返す(改行時、単語が分割されないように)
        List<string> getWordList(string tmpStr)
        {
            List<string> strList = new List<string>();
            StringBuilder tmpWord = new StringBuilder();

            // Stands in for the neighbour at either end. It is in none of the tables, so it counts
            // as an ordinary character.
            char safeChar = '\x0000';

            // 文頭・文末では前後の文字の代わりにsafeCharで判定する
            for (int j = 0; j < tmpStr.Length; ++j)
            {
                char currentChar = tmpStr[j];
                char nextChar = (j < tmpStr.Length - 1) ? tmpStr[j + 1] : safeChar;
                char previousChar = (0 < j) ? tmpStr[j - 1] : safeChar;

                // A word is flushed after the current character when a rule below holds. Example:
                // the string 値は12.5です。 splits into 値, は, 12.5, で, す。
                tmpWord.Append(currentChar);

                if (useJapaneseRule_)
                {
                    bool judge1 = isNums(currentChar) && isNums(previousChar) && isNums(currentChar) &&
                                  !isNums(previousChar);
                    // After an opening bracket, the bracket and the following non-digit become one
                    // word.
                    bool judge2 = !isNums(currentChar) && isNoTailChars(previousChar);
                    // Splits just before a number so the digits start a word of their own.
                    bool judge3 = !isNums(currentChar) && !isNoTailChars(previousChar) && isNums(nextChar);
                    // Allows a break after this character unless the next is a digit or closing
                    // punctuation, or this one is an opening bracket.
                    bool judge4 = !isNums(nextChar) && !isNoHeadChars(nextChar) && !isNoTailChars(currentChar);
                    // Flushes whatever remains at the end of the string.
                    bool judge5 = j == tmpStr.Length - 1;

                    if ( judge1 || judge2 || judge3 || judge4 || judge5 )
                    {
                        strList.Add(tmpWord.ToString());
                        tmpWord = new StringBuilder();
                    }
                }
                else
                {
                    // With the rule off, every character is its own word.
                    strList.Add(tmpWord.ToString());
                    tmpWord = new StringBuilder();
                }
            }
            return strList;
        }

        static bool isNoHeadChars(char ch) { return Array.Exists(noHeadChars_g, x => x == ch); }
        static bool isNoTailChars(char ch) { return Array.Exists(noTailChars_g, x => x == ch); }
        static bool isNums(char ch) { return Array.Exists(numChars_g, x => x == ch); }
    }
}
