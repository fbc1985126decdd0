namespace Scenario {
using System;
using UnityEngine;

/// <summary>
/// Plays the laboratory page's scripts on the stage that the page builds: setup takes the page's
/// stage so its nodes can be found before the script starts.
/// </summary>
public class ScenarioPlayerLaboratory : ScenarioPlayer {
	public void setup(Pages.Frame.Laboratory.SubPageRoot root) {
		theater_.stage = root.Stage;
		setupStage();
	}

	/// <summary>
	/// isStopBgm stops the music as the script starts, isStopBgmEnd as it ends; isEndFade fades the
	/// screen at the end. onComplete and then onCompleteCallBack run when the script has finished. The page's
	/// sub-pages stay on the screen over the stage (as the home's stage scripts keep the frame visible).
	/// </summary>
	public void request(string scriptName, Action onComplete, bool isEndFade, bool isStopBgm, bool isStopBgmEnd,
			TexClusterForImage.ManagerRoot texManager, string scenarioEventNo, Action onCompleteCallBack, GameObject layouterRoot) {
		if(isStopBgm) {
			Sound.Player.stopBGM();
		}
		request(scriptName,
				() => {
					if(isStopBgmEnd) {
						Sound.Player.stopBGM();
					}
					onComplete?.Invoke();
					onCompleteCallBack?.Invoke();
				},
				isEndFade,
				isFrameVisible: true,
				texManager: texManager,
				layouterParent: layouterRoot);
	}
}

}
