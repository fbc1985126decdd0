/*
 * A Unity test harness for a Kite script player, driven by IMGUI buttons. Each fixed button calls
 * a named script function with constant arguments and appends the result to message_, which is
 * drawn as an on-screen log. Start builds a SampleKitePlayer, puts it in player_ at once, and
 * registers addButton under the "common" binder only after its setup coroutine completes. Update
 * either copies the player's error text into err or advances the player one step. Scripts can
 * create buttons through addButton; each is drawn on every OnGUI pass until it is clicked.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Kite;
using FunctionUtil;
using UniRx;

namespace Sandbox
{
	public class KiteTest : MonoBehaviour
	{
		public bool isDebugMode = true;
		public string scriptName = "kitetest_scr01";
		public string err = "";

		private bool bOutputError_ = false;
		private string message_ = "";
		/// <summary>
		/// Buttons that scripts ask for through addButton; OnGUI drains an entry when its button is
		/// clicked.
		/// </summary>
		private List<GUIButtonData> guiButtonDataList_ = new List<GUIButtonData>();
		/// <summary>
		/// A plain KitePlayer until Start replaces it, so the call buttons and Update use this
		/// unconfigured instance before then.
		/// </summary>
		private KitePlayer player_ = new KitePlayer();
		
		private class GUIButtonData
		{
			public int x;
			public int y;
			public int w;
			public int h;
			public string name;
		}

		private void OnGUI()
		{
			if (GUI.Button(new Rect(250,0,70,50), "funcAdd"))
			{
				var results = player_.call<int, int>("funcAdd", 100, 200);

				message_ += "call \'funcAdd\' -> " + results.I32 + "\n";
			}

			if (GUI.Button(new Rect(325,0,70,50), "funcAdd3"))
			{
				var results = player_.call<int, int, int>("funcAdd3", 100, 200, 300);

				message_ += "call \'funcAdd3\' -> " + results.I32 + "\n";
			}

			if (GUI.Button(new Rect(400,0,70,50), "funcAve10"))
			{
				var results = player_.call<int, int, int, int, int, int, int, int, int, int>
					("funcAve10", 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000);

				// This result is read through F rather than I32.
				message_ += "call \'funcAve10 -> " + results.F + "\n";
			}

			if (GUI.Button(new Rect(475,0,70,50), "print"))
			{
				// The returned value is not used.
				var results = player_.call<string>("print", "Click \'print\' button !");
			}

			if (GUI.Button(new Rect(550,0,70,50), "cmFuncAdd"))
			{
				var results = player_.call<int, int>("cmFuncAdd", 500, 432);

				message_ += "call \'cmFuncAdd\' -> " + results.I32 + "\n";
			}

			if (GUI.Button(new Rect(200, 50, 70, 50), "cmIncVal"))
			{
				var results = player_.call<int>("cmIncVal", 1);

				message_ += "call \'cmIncVal\' -> " + results.I32 + "\n";
			}

			if (GUI.Button(new Rect(100, 0, 100, 50), "LoadTest"))
			{
				// The loaded asset, any error and completion are all ignored.
				SceneResources.loadAsync<TextAsset>("kitetest_test01")
				.Subscribe(asset => { }, e => { }, () => { });
			}

			if (GUI.Button(new Rect(0,0,50,50), "Start"))
			{
				err = "";
				bOutputError_ = false;

				SampleKitePlayer player = new SampleKitePlayer();
				// Debug mode loads scripts remotely; otherwise it uses the binary mode.
				player.LoadingMode = isDebugMode ? KitePlayer.ScriptLoadingMode.Remote : KitePlayer.ScriptLoadingMode.Binary;
				// sendMessage writes into this component's message_ through Parent, so this must
				// be set before any script output.
				player.Parent = this;
				player.ErrorMessageCallback = (string errMsg) => { err = errMsg; };

				var co = player.setup(scriptName, new FileFinder(), null);
				// The "common" binder is added only once the setup coroutine has run to the end.
				Observable.FromCoroutine( () => co ).Subscribe( _ => 
				{
					FunctionBinder binder = new FunctionBinder();
					binder.bind<int, int, int, int, string>("addButton", addButton);
					player.addFunctionBinder("common", binder);
				});
				
				// Swapped in before setup finishes, so Update starts calling update on the new
				// player straight away.
				player_ = player;
			}

			if (GUI.Button(new Rect(50,0,50,50), "Reset")) 
			{
				message_ = "";
			}

			GUI.TextField(new Rect(0,60,300,500), message_);

			// Drawn last and large, so an error covers the other controls until the next Start
			// clears err.
			if (err.Length > 0)
			{
				GUI.TextField(new Rect(0,0,600,600), err);
			}

			// Clicked indices are gathered first and removed afterwards, so the list is never
			// changed while it is being walked.
			List<int> indexes = new List<int>();
			for (int i = 0; i < guiButtonDataList_.Count; ++i)
			{
				GUIButtonData gbd = guiButtonDataList_[i];
				if (GUI.Button(new Rect(gbd.x, gbd.y, gbd.w, gbd.h), gbd.name))
				{
					indexes.Add(i);
				}
			}

			for (int i = 0; i < indexes.Count; ++i)
			{
				guiButtonDataList_.RemoveAt(indexes[i]);
			}
		}

		private void Update()
		{
			if (player_.isError())
			{
				err = player_.ErrorMessage;

				// Latches on the first error; only Start sets it back to false.
				if (!bOutputError_)
				{
					bOutputError_ = true;
				}
			}
			else
			{
				player_.update();
			}
		}

		private void addButton(int x, int y, int width, int height, string name)
		{
			GUIButtonData gbd = new GUIButtonData();
			gbd.x = x;
			gbd.y = y;
			gbd.w = width;
			gbd.h = height;
			gbd.name = name;

			guiButtonDataList_.Add(gbd);
		}

		public class FileFinder : KitePlayer.FileFinder
		{
			private string scriptRootPath_ = "../scripts/src/";

			public override bool getPath(string scriptName, ref string scriptPath)
			{
				// For example, "kitetest_scr01" yields "../scripts/src/kitetest/kitetest_scr01":
				// every part except the last becomes a folder. A name with no underscore joins
				// zero parts, which gives "../scripts/src//name". The method always reports
				// success.
				string[] parts = scriptName.Split('_');
				scriptPath = scriptRootPath_ + string.Join("/", parts, 0, parts.Length - 1) + "/" + scriptName;
				
				return true;
			}
		}

		public class SampleKitePlayer : KitePlayer
		{
			public KiteTest Parent { set { parent_ = value; } }

			protected override void postCreateInterpreter(BCInterpreter interpreter)
			{
				// Interpreter exceptions only set bError_; the message and exception object are
				// dropped.
				interpreter.ExcptionCallback = (string msg, System.Exception excep) =>
					{
						if (!bError_)
						{
							bError_ = true;
						}
					};
			}

			protected override void registerBindFunctions(ref FunctionBinder binder)
			{
				binder.bind<string>("print", print);
				binder.bind<string>("sendMessage", sendMessage);
				binder.bind<IEnumerator, double>("waitSec", waitSec);
				// bindSA passes the raw ScrArg values to dropSpheres, which reads them as I32 and
				// F.
				binder.bindSA("dropSpheres", dropSpheres);
			}

			protected override void registerMessageLocalizer(ref BCMessageLocalizer messageLocalizer)
			{
				var mg = new SampleMessageLocalizer();
				// Localized text is routed through renderMessage and sendMessage into the parent's
				// log.
				mg.RenderMessage = renderMessage;
				messageLocalizer = mg;
			}

			public class SampleMessageLocalizer : BCMessageLocalizer
			{
				public override bool isExistString(string prefix, int id)
				{
					// Reports every prefix and id as present, so getMessage always serves a
					// placeholder.
					return true;
				}

				public override string getMessage(string prefix, int id)
				{
					// A placeholder that embeds prefix and id; prefix "msg" with id 3 ends in
					// "(msg:3)".
					return "*ローカライズしてください*(" + prefix + ":" + id + ")";
				}

				public override IEnumerator procedureMessage(string prefix, int id)
				{
					return renderMessage_.Invoke(getMessage(prefix, id));
				}
			}

			private IEnumerator renderMessage(string message)
			{
				// Appends at once and ends without yielding a frame.
				sendMessage(message);
				yield break;
			}

			private bool bError_ = false;

			private KiteTest parent_;

			private void print(string msg)
			{
			}

			private void sendMessage(string msg)
			{
				parent_.message_ += msg + "\n";
			}

			private IEnumerator waitSec(double sec)
			{
				// Uses real time, so the wait ignores Time.timeScale.
				double startTime = Time.realtimeSinceStartup;
				double elapsedTime = 0.0;

				while (true)
				{
					// The check runs before the time is measured, so sec <= 0 returns without
					// yielding. Otherwise the coroutine needs one extra frame after the threshold
					// is passed.
					if (elapsedTime >= sec)
					{
						yield break;
					}

					elapsedTime = Time.realtimeSinceStartup - startTime;

					yield return 0;
				}
			}

			private void dropSpheres(ScrArg num, ScrArg minRadius, ScrArg maxRadius)
			{
				// Spawns num.I32 spheres, and none if the count is zero or less. Each gets a
				// uniform scale in [minRadius, maxRadius], x and y in [-100, 100] and z in [100,
				// 500].
				for (int i = 0; i < num.I32; ++i)
				{
					float r = Random.Range(minRadius.F, maxRadius.F);

					var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
					go.transform.localScale = new Vector3(r, r, r);
					go.transform.position = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(100, 500.0f));
				}
			}
		}
	}
}
