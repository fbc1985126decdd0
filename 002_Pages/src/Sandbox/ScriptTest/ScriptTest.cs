/*
 * Runs scripts through Script.SimplePlayer. Awake indexes the assigned TextAssets by asset name,
 * creates and sets up a new player, and binds getPlatformOS and waitMultiTap into its
 * environment's functions under those names. The play button starts the "test1_main" script. The
 * load helpers read from the same name-keyed table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sandbox.ScriptTest
{
    /// <summary>
    /// ScriptTest.
    /// </summary>
    public class ScriptTest : MonoBehaviour
    {
        [SerializeField]
        private TextAsset[] scriptFiles_ = null;

        [SerializeField]
        Script.SimplePlayer scriptPlayer_ = null;

        Dictionary<string, TextAsset> scriptList_ = null;

        void Awake()
        {
            scriptList_ = new Dictionary<string, TextAsset>(scriptFiles_.Length);
            for (int i = 0, max = scriptFiles_.Length; i < max; ++i)
            {
                TextAsset ta = scriptFiles_[i];
                // Dictionary.Add throws on a duplicate key, so two assets with the same name make
                // Awake fail.
                scriptList_.Add(ta.name, ta);
            }
            
            // Any player assigned in the Inspector is replaced here by a new instance.
            scriptPlayer_ = new Script.SimplePlayer();
            scriptPlayer_.setup(true, true, true);

            var env = scriptPlayer_.CurrentEnvironment;
            var functions = env.Functions;
            functions.bind<string>("getPlatformOS", getPlatformOS);
            functions.bind<IEnumerator, int>("waitMultiTap", waitMultiTap);
        }

        /// <summary>
        /// プレイ.
        /// </summary>
        void play()
        {
            scriptPlayer_.play("test1_main", () =>
            {

            });
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(64, 64, 128, 128), "play"))
            {
                play();
            }
        }

        /// <summary>
        /// ファイル読み込み.
        /// </summary>
        IEnumerator loadFile(string filename, string resourceName)
        {
            // The indexer throws KeyNotFoundException for a name not among scriptFiles_;
            // loadDevFile and loadLocalFile share this lookup.
            yield return scriptList_[filename];
        }
        
        /// <summary>
        /// 技術開発用ファイル読み込み
        /// ※技術開発用ではローカルのバンドルファイルから読み込まないでください
        /// </summary>
        string loadDevFile(string name)
        {
            return scriptList_[name].text;
        }
        
        /// <summary>
        /// ファイル読み込み(ローカルAssets).
        /// </summary>
        IEnumerator loadLocalFile(string filename)
        {
            yield return scriptList_[filename].text;
        }

        string getPlatformOS()
        {
            return Application.platform.ToString();
        }

        /// <summary>
        /// ユーザー定義関数.
        /// </summary>
        IEnumerator waitMultiTap(int n)
        {
            // Yields once per frame until at least n touches are active; an n of 0 or less
            // finishes immediately.
            while (UnityEngine.Input.touchCount < n)
            {
                yield return null;
            }
        }
    }
}
