using Common;
using Container;
using Diagnostics;
using RTC;
using RTC.Protocol;
using Sub;
using UnityEngine;
using UniRx;


// ギミック(仕掛けや恒常アニメ)を管理する
public sealed class GimmickManager : MonoBehaviour
{
}
