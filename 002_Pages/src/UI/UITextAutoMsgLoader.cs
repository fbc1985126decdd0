/*
 * On its first Start, replaces the text of the Text on the same object with
 * Configs.getMessageStr(messageId_). Awake caches that Text first, and isInitialized_ keeps the
 * replacement from happening twice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
/// <summary>
/// Unityエディタで既存のTextのInspectorにコンポーネントをAddするだけで、
/// 指定したMessageIdのメッセージを自動で上書きします。
/// </summary>
[RequireComponent(typeof(Text))]
public sealed class UITextAutoMsgLoader : MonoBehaviour
{
    [SerializeField]
    private string messageId_ = string.Empty;

    private Text text_;
    private bool isInitialized_;
    
    void Start()
    {
        if (isInitialized_) return;

        text_.text = Configs.getMessageStr(messageId_);
        isInitialized_ = true;
    }

    void Awake()
    {
        text_ = this.GetComponent<Text>();
    }
}

} //UI
