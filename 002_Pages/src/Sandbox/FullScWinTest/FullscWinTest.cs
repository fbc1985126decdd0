using UnityEngine;

namespace Sandbox.FullScWinTest
{
    public class FullScWinTest : MonoBehaviourEx
	{
		// Update is called once per frame
		void Update ()
		{
            // Pressing A opens the full-screen test window.
            if (Input.GetKeyUp(KeyCode.A))
            {
                Body.show();
            }
        }

	}
}
