/*
 * Spawns and removes clones of two effect templates from on-screen buttons while showing a
 * frame-rate reading. Awake creates the counter, Update steps it each frame, and OnGUI shows its
 * value. Each template has its own list holding every clone created for it. These lists drive the
 * displayed counts and the removals. Removing takes the oldest clone first, and "all clear"
 * destroys every clone and empties both lists.
 */
using Common;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Diagnostics;
using Timer;

namespace Sandbox.Effect
{
    /// <summary>
    /// 汎用エフェクトビューア
    /// </summary>
    public class EffectViewer : MonoBehaviourEx
    {
        // エフェクトの元データ
        [SerializeField]
        private GameObject effBase1_;
        [SerializeField]
        private GameObject effBase2_;
        private int frameCount_ = 0;
        private float frame_ = 60f;


        private List<GameObject> eff1List_ = new List<GameObject>();
        private List<GameObject> eff2List_ = new List<GameObject>();

        private FPSCounter counter;

        void Awake() {
            // Must exist before the first Update and OnGUI, both of which use it.
            counter = new FPSCounter(0.5f);
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            counter.step();
        }

        // GUI処理
        void OnGUI()
        {
            // 一時描画対応
            DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            GUI.Label(new Rect(4.0f, 0f, 140.0f, 40.0f), counter.Value.ToString());
            GUILayout.BeginArea(new Rect(30, 50, 90, 240));

            if (GUILayout.Button("eff1 + 1", GUILayout.MinHeight(70.0f))) {
                GameObject eff;
                // The clone is activated explicitly, so an inactive template still yields visible
                // effects.
                eff = Instantiate(effBase1_);
                eff.SetActive(true);
                eff1List_.Add(eff);
            }
            if (GUILayout.Button("eff1 + 10", GUILayout.MinHeight(70.0f))) {
                for (int i = 0; i < 10; i++) {
                    GameObject eff;
                    eff = Instantiate(effBase1_);
                    eff.SetActive(true);
                    eff1List_.Add(eff);
                }
            }
            if (GUILayout.Button("eff1 - 1", GUILayout.MinHeight(70.0f))) {

                // An empty list makes this button do nothing. Otherwise the oldest clone, at index
                // 0, is destroyed and dropped from the list.
                if (eff1List_.Count > 0) {
                    Destroy(eff1List_[0]);
                    eff1List_.RemoveAt(0);
                }
            }
            GUILayout.Label("eff1 : " + eff1List_.Count.ToString());


            // Each BeginArea needs a matching EndArea in the same OnGUI pass.
            GUILayout.EndArea();


            // The second column sits 90 px to the right and repeats the same controls for the
            // second template.
            GUILayout.BeginArea(new Rect(120, 50, 90, 240));

            if (GUILayout.Button("eff2 + 1", GUILayout.MinHeight(70.0f))) {
                GameObject eff;
                eff = Instantiate(effBase2_);
                eff.SetActive(true);
                eff2List_.Add(eff);
            }
            if (GUILayout.Button("eff2 + 10", GUILayout.MinHeight(70.0f))) {
                for (int i = 0; i < 10; i++) {
                    GameObject eff;
                    eff = Instantiate(effBase2_);
                    eff.SetActive(true);
                    eff2List_.Add(eff);
                }
            }
            if (GUILayout.Button("eff2 - 1", GUILayout.MinHeight(70.0f))) {
                if (eff2List_.Count > 0) {
                    Destroy(eff2List_[0]);
                    eff2List_.RemoveAt(0);
                }
                
            }
            GUILayout.Label("eff2 : " + eff2List_.Count.ToString());

            GUILayout.EndArea();


            // Destroy acts at the end of the frame, but the lists are cleared at once, so the
            // counts read 0 immediately.
            if( GUI.Button(new Rect(210.0f, 50, 90, 70), "all clear")){
                eff1List_.ForEach(eff => {
                    Destroy(eff);
                    eff = null;
                });
                eff1List_.Clear();
                eff2List_.ForEach(eff => {
                    Destroy(eff);
                    eff = null;
                });
                eff2List_.Clear();
            }

        }

    }
}
