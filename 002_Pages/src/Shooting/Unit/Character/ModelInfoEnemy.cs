/*
 * Enemy model data: the logic that moves the enemy, its speed, hit points, score on defeat, an
 * optional drop and the weapons it fires.
 */
using System;
using UnityEngine;

namespace Shooting.Unit.Character
{
	public class ModelInfoEnemy : ModelInfo
	{
		[Serializable]
		public class Weapon
		{
			public string		Name;
			public ModelInfo	bullet;
			public float		interval = 1.0f;
			public float		delay;
			public Vector2		velocity = new Vector2(0.0f, -4.0f);
		}

		// The EnemyLogicType name that moves this enemy.
		public string		logicName = "Default";
		public float		speed = 2.0f;
		/// <summary>
		/// Copied into the spawned node's life by GameManager.spawnEnemy; each shot that hits takes
		/// one.
		/// </summary>
		public int			life = 1;
		public uint			score = 100;
		public Item.DropInfo	drop;

		[SerializeField]
		private Weapon[]	weapons_ = new Weapon[0];

		public Weapon[]		Weapons		{ get { return weapons_; } }
	}
}
