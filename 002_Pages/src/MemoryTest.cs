using RTC;
using RTC.Protocol;
using Common.Network;
using PMath;
using UnityEngine;

/// <summary>
/// Empty component; it pulls in the network and math namespaces but uses nothing from them.
/// </summary>
public class MemoryTest : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
