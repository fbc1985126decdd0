/*
 * Opens the full-screen window registered as "FullScWinTest_Body" with title "testTtl".
 */
using Common.FullscreenWindow;
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox.FullScWinTest
{
	/// <summary>
	/// UIWindow Body
	/// </summary>
	public sealed class Body : BodyBaseT<Body,object>
    {

        public static void show()
        {
            Body.showCore("FullScWinTest_Body", "testTtl");
        }
    }
}
