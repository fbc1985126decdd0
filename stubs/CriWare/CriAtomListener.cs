// Stand-in for CRIWARE's CriAtomListener (the 3D sound listener component): its position is its Transform's.
using UnityEngine;

public class CriAtomListener : MonoBehaviour
{
}
