using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>The catalog lists a window or a block sets up and fills itself (ScrollHoldersRoot's lists).</summary>
[AddComponentMenu("Common/CatalogHolder/ScrollHoldersRootHandler")]
public class ScrollHoldersRootHandler : ScrollHoldersRoot {
}
}
