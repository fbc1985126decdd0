/*
 * A Unity test screen for the layouter script player. Awake binds getUserName so scripts can read
 * the name typed here. Start waits for the sound player's setup, and OnGUI first asks for a name,
 * filters it once, then offers a button that plays "test2_main".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Script;
using Sound;

namespace Sandbox.LayouterTest
{
	public class LayouterTest : MonoBehaviour
	{
		[SerializeField]
		private LayouterPlayer scriptPlayer_;

		private string userName_ = string.Empty;
		private bool isDecidedName_ = false;

		private void Awake()
		{
			// Replaces whatever was assigned to the serialized field in the inspector.
			scriptPlayer_ = new LayouterPlayer();
			scriptPlayer_.setup(true, true, true);

			var environment = scriptPlayer_.CurrentEnvironment;
			var functions = environment.Functions;

			// Debugのため
			functions.bind<string>("getUserName", getUserName);
		}

		private IEnumerator Start()
		{
			var isLoaded = false;
			Sound.Player.setup(() =>
				{
					isLoaded = true;
				});

			// Polls once per frame until the sound setup callback sets the flag.
			while (!isLoaded)
			{
				yield return null;
			}
		}

		private void play()
		{
			scriptPlayer_.play("test2_main",
				() =>
				{
				});
		}

		private void OnGUI()
		{
			if (!isDecidedName_)
			{
				// Input is capped at 128 characters.
				userName_ = GUI.TextField(new Rect(10f, 10f, 400f, 30f), userName_, 128);

				if (GUI.Button(new Rect(64, 64, 128, 128), "decide name"))
				{
					isDecidedName_ = true;

					var stringFilter = StringFilter.create(null, false);
					// The filter runs once, when the name is decided; the filtered name is what
					// getUserName returns.
					userName_ = stringFilter.filter(userName_);
				}
			}
			else
			{
				GUI.TextField(new Rect(10f, 10f, 400f, 30f), userName_);

				if (GUI.Button(new Rect(64, 64, 128, 128), "play"))
				{
					play();
				}
			}
		}

		private string getUserName()
		{
			return userName_;
		}
	}
}
