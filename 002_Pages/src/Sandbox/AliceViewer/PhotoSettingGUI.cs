/*
 * Draws the preset picker: a list of the manager's preset names, a name field and a save button.
 * Picking a name applies that preset through the manager to the camera and its controller. A
 * successful save marks the list for rebuilding on the next onGUI.
 */
using System.Linq;
using UniRx;
using UnityEngine;

namespace Sandbox.AliceViewer {
	sealed class PhotoSettingGUI {
		PhotoSettingManager mng_;
		Camera camera_;
		MouseCameraController camCtrl_;
		Rect guiRect_ = Rect.zero;
		Rect guiMainRect_ = Rect.zero;
		Rect guiSaveTextRect_ = Rect.zero;
		Rect guiSaveBtnRect_ = Rect.zero;
		string saveName_ = string.Empty;
		bool needResetGUI_;
		GUISelectScrollWindow<NormalElem, string> guiMenu_;
		UnityEngine.GameObject tmp_;

		public PhotoSettingGUI(PhotoSettingManager manager, Camera camera, MouseCameraController camCtrl, Rect guiRect) {
			this.mng_ = manager;
			this.camera_ = camera;
			this.camCtrl_ = camCtrl;
			this.guiRect_ = guiRect;
			// Example: a guiRect of (0, 0, 200, 300) gives a list area of (0, 0, 200, 280), a text
			// field of (0, 280, 150, 20) and a button of (150, 280, 50, 20).
			this.guiMainRect_ = new Rect(guiRect.x, guiRect.y, guiRect.width, guiRect.height - 20f);
			this.guiSaveTextRect_ = new Rect(guiRect.x, guiRect.y + guiMainRect_.height, guiRect.width - 50f, 20f);
			this.guiSaveBtnRect_ = new Rect(guiRect.x + guiSaveTextRect_.width, guiSaveTextRect_.y, 50f, 20f);
			// The list is built later, in onGUI, where GUI.skin can be read.
			needResetGUI_ = true;
		}

		public void onGUI() {
			if (needResetGUI_) {
				resetGUI();
				needResetGUI_ = false;
			}
			guiMenu_.onGUI();
			saveName_ = GUI.TextField(guiSaveTextRect_, saveName_);
			if (GUI.Button(guiSaveBtnRect_, "save")) {
				save(saveName_);
			}
		}

		public void setTarget(UnityEngine.GameObject target) {
			tmp_ = target;
		}

		void resetGUI() {
			guiMenu_ = new GUISelectScrollWindow<NormalElem, string>(guiMainRect_, string.Empty, mng_.Keys.Select(i => new NormalElem(i)).ToArray(), false, false);
			guiMenu_.setElemStyle(GUI.skin.button);
			guiMenu_.onSelectedAsObservable().Subscribe(i => {
				load(i);
			});
		}

		void load(string name) {
			if (mng_.load(name, camera_, camCtrl_)) {
				if (tmp_ != null) {
					// After a preset loads, the target is reset to the identity rotation.
					tmp_.transform.rotation = Quaternion.identity;
				}
			}
		}

		void save(string name) {
			// A failed save leaves the current list unchanged.
			if (mng_.save(name, camera_, camCtrl_)) {
				needResetGUI_ = true;
			}
		}
	}
}
