/*
 * On Awake, calls setup on the assigned Body, or on one found on this object; with neither, does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// Physics bones body awake.
/// </summary>
public class AwakePhysBoneBody : MonoBehaviour
{
	[SerializeField]
	private PhysBone.Body body_;

	private void Awake()
	{
		if (body_ == null)
		{
			PhysBone.Body cmp = GetComponent<PhysBone.Body>();
			if (cmp == null)
			{
				return;
			}
			body_ = cmp;
		}

		body_.setup();
	}
}
