/*
 * An empty component class with no members.
 */
using UnityEngine;

public class SplineWalkerUnit : MonoBehaviour
{
}
