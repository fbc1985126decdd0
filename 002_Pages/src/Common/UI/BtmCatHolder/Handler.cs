/*
 * Creates the Root from prefab_ under this object and passes the owner's per-frame update on to
 * it; before setup, update does nothing.
 */
using UnityEngine;

namespace Common.UI.BtmCatHolder {

/// <summary>画面下のカタログ選択をページに置くためのもの。setup で本体 (Root) をプレハブから作る</summary>
[AddComponentMenu("Common/UI/BtmCatHolder/Handler")]
public sealed class Handler : MonoBehaviourEx {
    [SerializeField] Root prefab_ = null;

    public Root Body { get; private set; }

    public void setup(TexClusterForImage.ManagerRoot texMngr)
    {
        // false keeps the prefab's local layout.
        Body = Instantiate(prefab_, rectTransform, false);
        Body.setup(texMngr);
    }

    public void update()
    {
        if (Body != null) Body.update();
    }
}

} // Common.UI.BtmCatHolder
