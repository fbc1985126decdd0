using UnityEngine;

/// <summary>
/// Which side an object in battle belongs to for hits; its layer is named after the attribute.
/// </summary>
public sealed class CollisionAttribute : MonoBehaviour
{
	public enum Attribute
	{
		None,
		Player,
		Enemy,
		PlayerBullet,
		EnemyBullet,
		CommonBullet,
		PlayerGimmick,
		EnemyGimmick,
		CommonGimmick,
	}

	public Attribute attribute = Attribute.None;

	/// <summary>Whether the player is pushed back by this object.</summary>
	public bool pushback;

	public void SetAttribute(Attribute attribute)
	{
		this.attribute = attribute;
	}

	public bool isBullet()
	{
		return attribute == Attribute.PlayerBullet || attribute == Attribute.EnemyBullet || attribute == Attribute.CommonBullet;
	}

	public static int convertLayerId(Attribute attribute)
	{
		return LayerMask.NameToLayer(attribute.ToString());
	}
}
