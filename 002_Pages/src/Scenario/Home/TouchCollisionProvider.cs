/*
 * Keeps one avatar's touch colliders in step: setInfo gives every TouchCollision below it the same
 * Information, switchCollider turns each collider's GameObject on or off by matching its EventId
 * against the chosen Type, and setAvatarBuilder records the builder for callers to read back.
 */
using AvatarBuilder = Common.Avatar.AvatarBuilder;
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// アバター一体の当たりをまとめ、switchCollider の種類に合う当たりだけを有効にする。当たりの持ち主のアバターを覚える.
	/// </summary>
	public class TouchCollisionProvider : MonoBehaviourEx
	{
		public enum Type
		{
			None,			// 当たりなし
			Normal,			// ドレス編集：フォーカス外
			NormalDress,	// ドレス編集：フォーカス
			Switch,			// ホーム：タップで切り替え
			SwitchSelect,	// ホーム：フォーカス
		}

		public AvatarBuilder AvatarBuilder { get; private set; }

		public void setInfo(TouchCollision.Information info)
		{
			foreach (var c in GetComponentsInChildren<TouchCollision>(true))
			{
				c.Info = info;
			}
		}

		public void setAvatarBuilder(AvatarBuilder builder)
		{
			AvatarBuilder = builder;
		}

		public void switchCollider(Type type)
		{
			// Inactive children are included, so colliders switched off earlier can be found and
			// switched on again.
			foreach (var c in GetComponentsInChildren<TouchCollision>(true))
			{
				c.gameObject.SetActive(isActive(type, c.Event));
			}
		}

		private static bool isActive(Type type, TouchCollision.EventId ev)
		{
			switch (type)
			{
				case Type.Switch:		return ev == TouchCollision.EventId.HomeSwitch;
				case Type.SwitchSelect:
				// This relies on HomeTap0 to HomeTap2 being consecutive in EventId. SwitchSelect
				// and Normal share this range.
				case Type.Normal:		return TouchCollision.EventId.HomeTap0 <= ev && ev <= TouchCollision.EventId.HomeTap2;
				case Type.NormalDress:	return TouchCollision.EventId.DressTap0 <= ev && ev <= TouchCollision.EventId.DressTap2;
				// None, and any other value, switches every collider off.
				default:				return false;
			}
		}
	}
}
