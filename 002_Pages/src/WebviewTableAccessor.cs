/// <summary>
/// Binds the inherited getters to the "webview" table, not resources.
/// </summary>
public class WebviewTableAccessor : MsgPackTable.WebviewTableAccessorBase {
    public WebviewTableAccessor() : base("webview", false) {
    }
}
