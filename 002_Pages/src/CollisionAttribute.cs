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
		Defense,
		Invalid,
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

	/// <summary>Whether a bullet with the attribute from hits this object: each side's bullets hit the other side, shared bullets hit everything.</summary>
	public bool isHit(CollisionAttribute from)
	{
		switch (from.attribute)
		{
			case Attribute.PlayerBullet: return attribute == Attribute.Enemy || attribute == Attribute.EnemyGimmick || attribute == Attribute.CommonGimmick;
			case Attribute.EnemyBullet: return attribute == Attribute.Player || attribute == Attribute.PlayerGimmick || attribute == Attribute.CommonGimmick || attribute == Attribute.Defense;
			case Attribute.CommonBullet: return !isBullet();
			default: return false;
		}
	}

	public static int convertLayerId(Attribute attribute)
	{
		return LayerMask.NameToLayer(attribute.ToString());
	}
}
