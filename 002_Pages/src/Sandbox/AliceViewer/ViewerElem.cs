/*
 * Element contract for AliceViewer, with setup against a parent viewer, update, GUI setup and
 * drawing, activation and GUI mode switching.
 */
using UnityEngine;

namespace Sandbox.AliceViewer
{
	internal interface ViewerElem
	{
		GUICollider GUICollider { get; }

		GameObject Root { get; }

		void setup(AliceViewer parent);

		void update();

		void setupGUI();

		void onGUI();

		void setActive(bool active);

		void setGUIMode(AliceViewer.GUIMode mode);
	}
}
