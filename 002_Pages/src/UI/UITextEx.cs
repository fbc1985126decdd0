using UnityEngine;
using UnityEngine.UI;
using System.Text;
using ReflectionEx;

namespace UI
{
/// <summary>
/// Extends Text with a raycast filter switch, a maskable flag reapplied on enable, and a hook that
/// changes the rendered string without changing the stored text. calcPreferredSize measures the
/// text after turning the generator's automatic wraps into explicit newlines. When the fit flags
/// are set, SetVerticesDirty resizes the rect to that size. Both depend on rtt_, which Awake
/// creates, or which calcPreferredSize creates if it is called first. A vertices-dirty call that
/// comes before rtt_ exists is deferred to Awake through delayFFR_.
/// </summary>
public class UITextEx : Text, ICanvasRaycastFilter
{
    [SerializeField]
    private bool forceCutoffRaycast_ = true;
    public bool ForceCutoffRaycast
    {
        get { return forceCutoffRaycast_; }
        set { forceCutoffRaycast_ = value; }
    }

    [SerializeField]
    private bool forceFitRectX_;
    [SerializeField]
    private bool forceFitRectY_;

    [SerializeField]
    private bool isMaskable_ = true;

    private StringBuilder strBlder_ = new StringBuilder();

    /// <summary>
    /// This is set when SetVerticesDirty arrives before rtt_ exists, so that Awake runs the rect
    /// fit later.
    /// </summary>
    private bool delayFFR_;
    protected RectTransTransformer rtt_;

    private bool isInPopulateMesh_;
    private string isInPopulateSrgErr_;

    /// <summary>
    /// onPopulateTextを介したtextを返す プロパティ。
    /// </summary>
    public override string text
    {
        get
        {
            // Text.OnPopulateMesh reads this property, so onPopulateText changes only what is
            // rendered, and every other read returns the stored text.
            if (isInPopulateMesh_)
            {
                return this.onPopulateText(isInPopulateSrgErr_ != null ? isInPopulateSrgErr_ : base.text);
            }
            else
            {
                return base.text;
            }
        }
        set
        {
            base.text = value;
        }
    }

    /// <summary>
    /// This lazily creates rtt_, then lays ioText out at the current rect size with a generator
    /// whose capacity is at least 1, so that an empty string works.
    /// </summary>
    public static Vector2 calcPreferredSize(UITextEx obj, ref string ioText)
    {
        var r = obj.rectTransform;

        if (obj.rtt_ == null)
        {
            obj.rtt_ = new RectTransTransformer(r);
        }

        var textGen = new TextGenerator(Mathf.Max(1, ioText.Length));
        TextGenerationSettings generationSettings = obj.GetGenerationSettings(r.rect.size);
        textGen.Populate(ioText, generationSettings);

        int wrappedLineCount = textGen.lineCount;
        var strBlder = new System.Text.StringBuilder(ioText.Length + wrappedLineCount);
        var lines = textGen.lines;
        int i;
        UILineInfo lineInfo;
        for (i = 0; i < lines.Count; ++i)
        {
            lineInfo = lines[i];
            var startCharIdx = lineInfo.startCharIdx;

            // 自動改行されたと思われる区間の改行を取る
            if (i == lines.Count - 1)
            {
                strBlder.Append(ioText, startCharIdx, ioText.Length - startCharIdx);
            }
            else
            {
                strBlder.Append(ioText, startCharIdx, lines[i + 1].startCharIdx - startCharIdx);

                // 本当に改行されたところは、そのまま出力する
                if (lines[i + 1].startCharIdx == 0 || ioText[lines[i + 1].startCharIdx - 1] != '\n')
                {
                    strBlder.Append("\n");
                }
            }
        }

        var calcedText = strBlder.ToString();
        // Width is measured on the rewrapped text, and height on the original text, with a
        // trailing "\n" added for non-dynamic fonts.
        Vector2 res = new Vector2(
            textGen.GetPreferredWidth(calcedText, generationSettings),
            textGen.GetPreferredHeight(obj.font.dynamic ? (ioText) : (ioText + "\n"), generationSettings));

        if (obj.font.dynamic)
        {
            // ウィンドウのサイズ変更に影響を受けないように補正
            res = obj.rtt_.screenToLocal(res) - obj.rtt_.screenToLocal(Vector2.zero);

            // RectTransformのスケールに影響を受けないように、かける
            res.x *= obj.rectTransform.localScale.x;
            // For dynamic fonts, each axis is multiplied by its localScale twice, so a scale of
            // 0.5 gives a factor of 0.25.
            res.x *= obj.rectTransform.localScale.x;
            res.y *= obj.rectTransform.localScale.y;
            res.y *= obj.rectTransform.localScale.y;
        }
        else
        {
            // RectTransformのスケールに影響を受けないように、かける
            res.x *= obj.rectTransform.localScale.x;
            // For non-dynamic fonts, each axis is multiplied by its localScale once.
            res.y *= obj.rectTransform.localScale.y;
        }
                                  
        // The caller gets back the string with explicit line breaks in place of the automatic
        // wraps.
        ioText = calcedText;

        return res;
    }

    public static Vector2 calcPreferredSize(UITextEx obj)
    {
        // Outside mesh population, this is the stored text, and the rewrapped string is discarded.
        var text = obj.text;
        return calcPreferredSize(obj, ref text);
    }

    public Vector2 calcPreferredSize(ref string ioText)
    {
        return calcPreferredSize(this, ref ioText);
    }

    public Vector2 calcPreferredSize()
    {
        return calcPreferredSize(this);
    }

    public override void SetVerticesDirty()
    {
        base.SetVerticesDirty();

        // Before Awake has created rtt_, the fit is deferred to Awake.
        if (rtt_ == null)
        {
            delayFFR_ = true;
            return;
        }

        delayFFR_ = false;
        // Every vertex invalidation refits the rect using the serialized flags.
        forceFitRect(null, null);
    }

    /// <summary>
    /// A null argument falls back to the serialized flag for that axis, and the method returns
    /// early when neither axis is fitted.
    /// </summary>
    public void forceFitRect(bool? fitRectX, bool? fitRectY)
    {
        bool doFitX = fitRectX == null ? this.forceFitRectX_ : fitRectX.Value;
        bool doFitY = fitRectY == null ? this.forceFitRectY_ : fitRectY.Value;

        if (!doFitX && !doFitY) return;
        var wh = this.calcPreferredSize();
        // Collapsing anchorMax onto anchorMin on a fitted axis makes sizeDelta the absolute size
        // on that axis.
        rectTransform.anchorMax = new Vector2(
            doFitX ? rectTransform.anchorMin.x : rectTransform.anchorMax.x,
            doFitY ? rectTransform.anchorMin.y : rectTransform.anchorMax.y);
        // The preferred size is divided by localScale, so a width of 200 at scale 2 gives a
        // sizeDelta.x of 100.
        rectTransform.sizeDelta = new Vector2(
            doFitX ? wh.x / rectTransform.localScale.x : rectTransform.sizeDelta.x,
            doFitY ? wh.y / rectTransform.localScale.y : rectTransform.sizeDelta.y);
    }
     
    bool ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return forceCutoffRaycast_ == false;
    }

    protected override void Awake()
    {
        base.Awake();

        // rtt_ may already exist if calcPreferredSize ran before Awake.
        if (rtt_ == null)
        {
            rtt_ = new RectTransTransformer(this.rectTransform);
        }

        if (delayFFR_)
        {
            delayFFR_ = false;
            forceFitRect(null, null);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        this.maskable = isMaskable_;
    }

    protected override void OnTransformParentChanged()
    {
        base.OnTransformParentChanged();

        if (rtt_ != null)
        {
            // The transformer is rebuilt against the RectTransform after the object gets a new
            // parent.
            rtt_.reset(this.rectTransform);
        }
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        // https://issuetracker.unity3d.com/issues/text-component-produces-error-when-resolution-is-changed-twice

        if (this.font == null)
        {
            return;
        }

        // The flag is raised only around the base call, so the text getter applies onPopulateText
        // just during mesh building.
        isInPopulateMesh_ = true;
        base.OnPopulateMesh(toFill);
        isInPopulateMesh_ = false;
    }

    /// <summary>
    /// By default the text is returned unchanged, and subclasses override this to change only the
    /// rendered string.
    /// </summary>
    protected virtual string onPopulateText(string src)
    {
        return src;
    }
}

} //UI
