global using BattleUnit;

using UnityEngine;

namespace BattleUnit
{
	/// <summary>
	/// A point of a unit that can be locked onto (a node of its model), with its hit radius and
	/// whether the battle camera sees it.
	/// </summary>
	public class TargetBase : MonoBehaviourEx
	{
		public UnitBase parentUnit { get; private set; }
		public float radius { get; private set; }
		/// <summary>Number of the point on its unit: 1-based for model nodes, 0 for a single transform.</summary>
		public int index { get; private set; }
		public byte decoyId { get; private set; }

		/// <summary>How a knock back from this target is aimed.</summary>
		public UnitActionAxisType knockBackDirectionType = UnitActionAxisType.XYZ;

		/// <summary>How a unit locked onto this point adjusts its height to it (set by an order).</summary>
		public LockTargetYAdjustType yAdjustType = LockTargetYAdjustType.Undef;

		/// <summary>A point aimed at in its stead (its x and z, this point's y), set by an order.</summary>
		public TargetBase aliasTarget_;

		public bool isInnerCamera { get; private set; }
		public Vector3 viewportPoint { get; private set; }

		/// <summary>The node is hidden (inactive), so it cannot be locked onto.</summary>
		public bool isHide { get { return !gameObject.activeInHierarchy; } }

		/// <summary>Id shared with the other players: the unit's id and the point's number.</summary>
		public string id {
			get {
				string unitId = null != parentUnit && null != parentUnit.objId ? parentUnit.objId.Id : string.Empty;
				return 0 != decoyId ? unitId + "#d" + decoyId : unitId + "#" + index;
			}
		}

		public void set(UnitBase unit, Transform node, int index)
		{
			set(unit, node, 0.0f, index);
		}

		public void set(UnitBase unit, Transform node, float radius, int index)
		{
			parentUnit = unit;
			this.radius = radius;
			this.index = index;
		}

		public UnitBase getUnitBase()
		{
			return parentUnit;
		}

		public bool isDefenseUnit()
		{
			return null != parentUnit && parentUnit.isDefenseUnit();
		}

		public void setDecoyId(byte decoyId)
		{
			this.decoyId = decoyId;
		}

		/// <summary>Where the camera sees the point; in view when in front and inside the screen.</summary>
		public void updateInnerCamera(Camera camera)
		{
			Vector3 vp = camera.WorldToViewportPoint(transform.position);
			viewportPoint = vp;
			isInnerCamera = vp.z > 0.0f && vp.x >= 0.0f && vp.x <= 1.0f && vp.y >= 0.0f && vp.y <= 1.0f;
		}
	}
}
