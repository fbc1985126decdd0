/*
 * Catches the first exception reported through Unity's log callback and then draws its type,
 * message and stack trace in a scrollable text area over the screen. OnEnable and OnDisable attach
 * and detach handleLog on Application.logMessageReceived. handleLog stores the strings and a
 * content height, then sets the flag that OnGUI checks before drawing anything. The flag is never
 * cleared here, so exceptions that arrive after the first one are ignored.
 */
using System;
using UnityEngine;

namespace Sub {
    public class ExceptionWindow : MonoBehaviour {
        /// <summary>
        /// 例外によるエラーが生じたかどうか
        /// </summary>
        private bool isException_ = false;
        /// <summary>
        /// エラー内容が書かれているテキストエリア用のスクロールビューのベクトル情報
        /// </summary>
        private Vector2 scrollViewVector_;
        /// <summary>
        /// エラー内容が書かれているテキストエリア用のスクロールビューの縦の長さ
        /// </summary>
        private float scrollViewHeight_ = 0.0f;
        /// <summary>
        /// エラー内容が書かれているテキストエリア用のスクロールビューの矩形情報
        /// </summary>
        public Rect scrollRectRatio = new Rect(0.05f, 0.05f, 0.9f, 0.5f);
        /// <summary>
        /// エラー情報
        /// </summary>
        private string condition_ = string.Empty;
        /// <summary>
        /// スタックトレース情報
        /// </summary>
        private string stackTrace_ = string.Empty;
        /// <summary>
        /// エラータイプ
        /// </summary>
        private string type_ = string.Empty;

        public ExceptionWindow() { }

        void OnEnable() {
            // Because the handler is removed again in OnDisable, it does not run while the
            // component is disabled or after it is destroyed.
            Application.logMessageReceived += this.handleLog;
        }

        void OnDisable() {
            Application.logMessageReceived -= this.handleLog;
        }

        /// <summary>
        /// This runs on every GUI event but draws nothing until handleLog has recorded an
        /// exception.
        /// </summary>
        void OnGUI() {
            // 例外が発生していなければ、リターンする
            if (!isException_) return;

            // このスクリプトの変形を保存しておく
            Matrix4x4 localMatrix = GUI.matrix;
            // 変形を初期化する
            GUI.matrix = Matrix4x4.identity;

            // 矩形情報を変換する
            Rect scrollRect = new Rect(this.scrollRectRatio.x * Screen.width, this.scrollRectRatio.y * Screen.height,
                this.scrollRectRatio.width * Screen.width, this.scrollRectRatio.height * Screen.height);
            // エラー内容が書かれているテキストエリア用のスクロールビューを使用する
            scrollViewVector_ = GUI.BeginScrollView(scrollRect, scrollViewVector_, new Rect(0.0f, 0.0f, scrollRect.width, this.scrollViewHeight_));
            // The scroll content rect and the text area share the height computed in handleLog, so
            // the view scrolls only when that height exceeds the on-screen rect; on a 1920x1080
            // screen the default ratio (0.05, 0.05, 0.9, 0.5) gives a rect at (96, 54) sized
            // 1728x540.
            GUI.TextArea(new Rect(0.0f, 0.0f, scrollRect.width, this.scrollViewHeight_),
                "例外が発生しました\nType : " + this.type_ + "\nCondition : " + this.condition_ + "\nStackTrace : " + this.stackTrace_);
            // This must pair with BeginScrollView before the saved matrix is put back.
            GUI.EndScrollView();

            // 変形を元に戻す
            GUI.matrix = localMatrix;
        }
        /// <summary>
        /// 実行時エラーに反応して呼ばれるコールバック
        /// </summary>
        /// <param name="condition">例外の説明</param>
        /// <param name="stackTrace">スタックトレース</param>
        /// <param name="type">エラータイプ</param>
        private void handleLog(string condition, string stackTrace, LogType type) {
            // The check compares the enum's name as a string and accepts only LogType.Exception,
            // and only while nothing is stored yet.
            if (type.ToString() == "Exception" && !isException_) {
                // それぞれの情報を格納する
                this.condition_ = condition;
                this.stackTrace_ = stackTrace;
                this.type_ = type.ToString();
                // 例外が発生したと格納する
                this.isException_ = true;

                // テキストエリアのスクロールビューを描画するのに必要な長さを算出する
                string wholeString = this.condition_ + this.stackTrace_ + this.type_;
                // Newlines are counted by removing them and comparing lengths; a stack trace
                // holding 6 newlines, with none in the other strings, gives lineNum 6.
                int lineNum = wholeString.Length - wholeString.Replace("\n", string.Empty).Length;
                // The height allows 15 pixels per counted line plus a fixed 100, so 6 lines give
                // 90 + 100 = 190.
                this.scrollViewHeight_ = 15.0f * lineNum;
                this.scrollViewHeight_ += 100.0f;
            }
        }
    }
}
