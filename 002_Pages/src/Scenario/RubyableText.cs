#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Scenario {
    [ExecuteInEditMode]
    public class RubyableText : UITextEx {
        [SerializeField] private GameObject rubyPrefab_ = null;
        [SerializeField] private int rubyCount_ = 0;
        [SerializeField] private Vector2 rubyOffset_ = new Vector2(0.0f, 0.0f);
        [SerializeField] private Vector3 rubyScale_ = new Vector3(0.5f, 0.5f, 0.5f);
        [SerializeField] private bool isColorMatching_ = true;
        [SerializeField] private bool syncVertColor_ = false;
        [SerializeField] private Ruby[] rubyList_ = null;

        public const int RUBY_COUNT_MAX = 10;
        public const string TAG          = @"<ruby>.*?</ruby>";
        public const string PATTERN      = @"<ruby>\s*<rb>\s*(?<body>.+)\s*</rb>\s*<rt>\s*(?<ruby>.+)\s*</rt>\s*</ruby>";
        public const string BODY         = @"${body}";
        public const string RUBY         = @"${ruby}";

        private static readonly char lineFeedCode_g = "\n".ToCharArray()[0];

        private const string DEFAULT_NAME = "DefaultRuby";
        private int rubyIndex_;
        private int rubyCountCache_;
        private bool updateMesh_;
        private RubyableTextPost post_;
        private List<UIVertex> bodyVerts_ = new List<UIVertex>();

        [System.Serializable]
        private class Ruby {
            [SerializeField] private GameObject obj_ = null;
            private Text text_ = null;
            private string ruby_;
            private string body_;
            private int targetCharIndex_;
            private float targetViewOffset_;
            private int rawLength_;

            public GameObject Obj { get { return obj_; } }
            public Text Text { get { return text_ ?? (text_ = obj_.GetComponent<Text>()); } }
            public RubyText RubyText { get { return Text as RubyText; } }
            public int TargetCharIndex { get { return targetCharIndex_; } }
            public float TargetViewOffset { get { return targetViewOffset_; } }
            public int Offset { get { return rawLength_ - body_.Length; } }

            public Ruby(GameObject obj) {
                obj_ = obj;
                text_ = obj.GetComponent<Text>();
                ruby_ = string.Empty;
                body_ = string.Empty;
                targetCharIndex_ = 0;
                rawLength_ = 0;
            }

            public void init(string ruby, string body, int index, int rawLength) {
                ruby_ = ruby;
                body_ = body;
                var pat = removeColorTag(body_);
                var startIndex = 0;
                var match = System.Text.RegularExpressions.Regex.Match(body, pat);
                if(match.Success) {
                    startIndex = match.Index;
                }
                var len = pat.Length;
                var targetIndex = len % 2 != 0 ? (len / 2) : (len / 2) - 1;
                targetCharIndex_   = index + startIndex + targetIndex;
                targetViewOffset_  = len % 2 != 0 ? 0.5f : 1.0f;
                rawLength_ = rawLength;
            }

            public void setup(GameObject parent, Vector2 pos, Vector3 scale, bool isColorMatching, Color color, bool syncVertColor) {
                obj_.transform.SetParent(parent.transform);
                obj_.SetActive(true);
                var rt = obj_.GetComponent<RectTransform>();
                if(null == rt) {
                    rt = obj_.AddComponent<RectTransform>();
                }
                rt.anchorMin = new Vector2(0.0f, 1.0f);
                rt.anchorMax = new Vector2(0.0f, 1.0f);
                rt.localPosition = pos;
                rt.localScale = scale;
                if(null == text_) {
                    text_ = obj_.GetComponent<Text>();
                }
                if(null != text_) {
                    text_.horizontalOverflow = HorizontalWrapMode.Overflow;
                    text_.text = ruby_;
                    if(isColorMatching) {
                        text_.color = color;
                    }
                }
                var post = obj_.GetComponent<RubyTextPost>();
                if(null != post) {
                    post.setup(syncVertColor);
                }
            }

            public void reset() {
                obj_.SetActive(false);
                Text.text = string.Empty;
            }

            private string removeColorTag(string str) {
                var startRegex = new System.Text.RegularExpressions.Regex(@"<color=#[a-fA-F_0-9]{6,8}>");
                var endRegex = new System.Text.RegularExpressions.Regex("</color>");
                str = startRegex.Replace(str, string.Empty);
                str = endRegex.Replace(str, string.Empty);
                return str;
            }
        }

        public static string convRubyStr(string body, string ruby) {
            return string.Format("<ruby><rb>{0}</rb><rt>{1}</rt></ruby>", body, ruby);
        }

        public static string convertRubyTag(string msg, System.Action<System.Text.RegularExpressions.Match, string> onMatch = null) {
            if(string.IsNullOrEmpty(msg)) {
                return string.Empty;
            }
            var str = System.Text.RegularExpressions.Regex.Replace(msg, TAG, new System.Text.RegularExpressions.MatchEvaluator (m => {
                var body = System.Text.RegularExpressions.Regex.Replace(m.Value, PATTERN, BODY);
                if (onMatch != null) {
                    onMatch(m, body);
                }
                return body;
            }));
            return str;
        }

        public override string text {
            get { return convertRubyTag(base.text); }
            set {
                base.text = value;
                if (string.IsNullOrEmpty(value)) {
                    refreshRuby();
                }
            }
        }

        public void refreshRuby() {
            rubyIndex_ = 0;
            convertRubyTag(base.text, addRuby);
            setupRuby();
        }

        public void setRubyCount(int rubyCount) {
            rubyCount_ = rubyCount;
            if(rubyCountCache_ != rubyCount_) {
                resetCore();
                rubyCountCache_ = rubyCount_;
            }
        }

        public void setRubyOffset(Vector2 rubyOffset) {
            rubyOffset_ = rubyOffset;
        }

        public void setRubyScale(Vector3 rubyScale) {
            rubyScale_ = rubyScale;
        }

        public void setRubyPrefab(GameObject rubyPrefab) {
            rubyPrefab_ = rubyPrefab;
        }

        public void setColorMatching(bool isColorMatching) {
            isColorMatching_ = isColorMatching;
        }

        protected override void Start() {
            base.Start();
            rubyCountCache_ = rubyCount_;
            updateMesh_ = false;
            post_ = GetComponent<RubyableTextPost>();
        }

        private void Update() {
            if(rubyCountCache_ != rubyCount_) {
                resetCore();
                rubyCountCache_ = rubyCount_;
            }
            if(updateMesh_) {
                updateMesh_ = false;
                refreshRuby();
                if(null != post_) {
                    syncRubyVertex(post_.Verts);
                }
            }
        }

        protected override void OnPopulateMesh(VertexHelper toFill) {
            base.OnPopulateMesh(toFill);
            toFill.GetUIVertexStream(bodyVerts_);
            updateMesh_ = true;
        }

        private void addRuby(System.Text.RegularExpressions.Match m, string body) {
            if(null == rubyList_) {
                return;
            }
            if(rubyCount_ <= rubyIndex_) {
                return;
            }
            var offset = 0;
            for(var i = 0; i < rubyIndex_; ++i) {
                offset += rubyList_[i].Offset;
            }
            rubyList_[rubyIndex_].init(System.Text.RegularExpressions.Regex.Replace(m.Value, PATTERN, RUBY), body, m.Index - offset, m.Length);
            ++rubyIndex_;
        }

        private void setupRuby() {
            if(null != rubyList_) {
                foreach(var ruby in rubyList_) {
                    ruby.reset();
                }
            }
            if (bodyVerts_.Count == 0) {
                return;
            }
            if(null == rubyList_ || 0 == rubyIndex_) {
                return;
            }
            if(null == font) {
                return;
            }
            var tg = new TextGenerator(Mathf.Max(1, text.Length));
            var set = GetGenerationSettings(rectTransform.rect.size);
            tg.Populate(text, set);
            for(var i = 0; i < rubyIndex_; ++i) {
                var info = tg.characters[rubyList_[i].TargetCharIndex];
                var adjust = new Vector2(info.cursorPos.x + (info.charWidth * rubyList_[i].TargetViewOffset), info.cursorPos.y);
                rubyList_[i].setup(gameObject, new Vector2(adjust.x + rubyOffset_.x, adjust.y + rubyOffset_.y), rubyScale_, isColorMatching_, color, syncVertColor_);
            }
        }

        private void resetCore() {
            releaseObject(true);
            createObject();
        }

        private void releaseObject(bool isImmediate = false) {
            if(null != rubyList_) {
                foreach(var ruby in rubyList_) {
                    if(null == ruby || null == ruby.Obj) {
                        continue;
                    }
                    if(isImmediate) {
                        DestroyImmediate(ruby.Obj);
                    }
                    else {
                        Destroy(ruby.Obj);
                    }
                }
            }
            rubyList_ = null;
        }

        private void createObject() {
            if(0 == rubyCount_) {
                return;
            }
            rubyList_ = new Ruby[rubyCount_];
            for(var i = 0; i < rubyList_.Length; ++i) {
                if(null == rubyPrefab_) {
                    rubyList_[i] = new Ruby(new GameObject(DEFAULT_NAME + i));
                    var comp = rubyList_[i].Obj.AddComponent<UITextEx>();
                    comp.font = font;
                    comp.alignment = TextAnchor.UpperCenter;
                    comp.material = this.material;
                    comp.rectTransform.sizeDelta = new Vector2(50, 50);
                }
                else {
                    rubyList_[i] = new Ruby(GameObject.Instantiate(rubyPrefab_));
                }
                rubyList_[i].Obj.transform.SetParent(transform, false);
                rubyList_[i].reset();
            }
        }

        private void syncRubyVertex(List<UIVertex> vertList) {
            if (vertList.Count == 0) {
                return;
            }
            if (rubyList_ == null) {
                return;
            }
            for (var i = 0; i < rubyList_.Length; ++i) {
                if (null == rubyList_[i].RubyText) {
                    continue;
                }
                if (vertList.Count <= rubyList_[i].TargetCharIndex * 6 + 5) {
                    continue;
                }
                UIVertex[] verts = { 
                    vertList[rubyList_[i].TargetCharIndex * 6],
                    vertList[rubyList_[i].TargetCharIndex * 6 + 1],
                    vertList[rubyList_[i].TargetCharIndex * 6 + 2],
                    vertList[rubyList_[i].TargetCharIndex * 6 + 3],
                    vertList[rubyList_[i].TargetCharIndex * 6 + 4],
                    vertList[rubyList_[i].TargetCharIndex * 6 + 5]
                };
                rubyList_[i].RubyText.updateVertex(verts);
            }
        }
    }
}
