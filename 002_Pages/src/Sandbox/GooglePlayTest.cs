/*
 * Runs the Google Play services check from a button and shows the result text in a 25-point label.
 */
using Almetix;
using UnityEngine;

namespace Sandbox
{
    /// <summary>
    /// GoolgePlayServiceChecker 端末検証Test
    /// </summary>
    public class GooglePlayTest : MonoBehaviour
    {
        // 汎用文字列
        private string str_;

        // 文字列フォント
        GUIStyle style_;

        // Use this for initialization
        void Start()
        {
            str_ = "未チェック";

            style_ = new GUIStyle();
            style_.fontSize = 25;
        }

        void OnGUI()
        {
            GUI.Label(new Rect(10f, 10f, 200f, 50f), str_, style_);

            if (GUI.Button(new Rect(100f, 100f, 200f, 200f), "ServiceCheck"))
            {
                action();
            }
        }

        private void action()
        {
            // The numeric code is turned into readable text, which replaces the label.
            int iErrorCode = GooglePlayServiceChecker.checkDetail();

            str_ = GooglePlayServiceChecker.getErrorDetail(iErrorCode);
        }
    }
}
