/*
 * When the component starts, it only creates a Restart.Caller through ServiceLocator.
 */
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using Restart;

namespace Sandbox
{
    /// <summary>
    /// Rxストリームライン.
    /// </summary>
    public class RxWebRequestTest : MonoBehaviour
    {
        private bool isConnection_ = false;

        private void Start()
		{
            ServiceLocator<Restart.Caller>.create();
        }
    }
}
