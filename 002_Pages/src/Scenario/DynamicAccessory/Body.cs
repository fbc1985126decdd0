using UnityEngine;

namespace Scenario.DynamicAccessory
{
    /// <summary>
    /// 体のパーツのデータ
    /// </summary>
    public class Body : BodyBase
    {
    }

}
