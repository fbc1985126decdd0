using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>Detail panel of an item that is neither a character nor armament: its name only.</summary>
[AddComponentMenu("Common/CatalogHolder/EDtlRootSimple")]
public class EDtlRootSimple : EDtlRootBase {
  public void reset(uint catId) {
    setName(catId);
  }
}
}
