/*
 * Five defense enemy kinds, from Fall (0) to Straight (4).
 */
namespace Defense
{
	public enum EnemyType
	{
		Fall,
		UFO,
		Boss,
		Bomb,
		Straight
	}
}
