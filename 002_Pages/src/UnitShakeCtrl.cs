using UnityEngine;

/// <summary>
/// Marks a renderer of an enemy body as one that shakes with the body; EnemyBase moves the
/// shaker node above the model, so this holds no state of its own.
/// </summary>
public sealed class UnitShakeCtrl : MonoBehaviour
{
}
