/*
 * Moves each direct child of attach_ under the transform of the same name beneath body_ and zeroes
 * its local pose, so the attached parts follow the body's bones. After that, OnGUI offers buttons
 * that play states g01 to g04 on attach_'s Animator.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sandbox.AliceViewer
{
	public class facialTest : MonoBehaviour
	{
		[SerializeField] Animator body_;
		[SerializeField] Animator face_;

		[SerializeField] GameObject attach_;
		
		Animator animator_;

		void Start()
		{
			body_.Play("body");
			body_.Play("face");

			// Only active transforms are included; ToDictionary throws if two share a name, and
			// the lookup below throws if a child has no same-named transform.
			var table = body_.GetComponentsInChildren<Transform>(false).ToDictionary(i => i.name, i => i);
			var children = new List<Transform>();

			// Children are copied into a list first, because reparenting them while iterating
			// would shift childCount and the indices.
			for(var i = 0; i < attach_.transform.childCount; ++i)
			{
				children.Add(attach_.transform.GetChild(i));
			}

			animator_ = attach_.GetComponent<Animator>();
			var controller = animator_.runtimeAnimatorController;

			children.ForEach(
				child =>
				{
					child.SetParent(table[child.name]);

					child.localPosition = new Vector3(0, 0, 0);
					// Identity rotation, so the child takes on its new parent's orientation
					// exactly.
					child.localRotation = new Quaternion(0, 0, 0, 1);
				}
			);
		}
		void Update()
		{

		}

		void OnAnimatorIK()
		{

		}

		void OnGUI()
		{
			// animator_ is set in Start, so the buttons appear only after setup has run.
			if(animator_!= null)
			{
				if(GUI.Button(new Rect(10,10,50,50), "g01"))
				{
					animator_.Play("g01");
				}
				if(GUI.Button(new Rect(10,60,50,50), "g02"))
				{
					animator_.Play("g02");
				}
				if(GUI.Button(new Rect(10,110,50,50), "g03"))
				{
					animator_.Play("g03");
				}
				if(GUI.Button(new Rect(10,160,50,50), "g04"))
				{
					animator_.Play("g04");
				}
			}
		}
	}
}
