/*
 * Removes its own component as soon as it starts.
 */
using UnityEngine;

namespace InputSystem
{
	[DefaultExecutionOrder(-1003)]
    public class PadInputModuleSwitcher : MonoBehaviour
	{
		private void Start()
		{
			Destroy(this);
		}
	}
}
