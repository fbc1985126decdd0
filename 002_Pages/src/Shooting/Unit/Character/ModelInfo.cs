using System;
using UnityEngine;

namespace Shooting.Unit.Character
{
	/// <summary>
	/// A character, shot or effect sprite, set up as the item models are.
	/// </summary>
	public class ModelInfo : ParticleBase.ModelInfo
	{
		[NonSerialized]
		public ParticleBase.ModelInfo.SpriteData	sprite;

		[SerializeField]
		private Sprite				sprite_;

		public override bool trySetup()
		{
			if (!base.trySetup())
			{
				return false;
			}
			sprite = new ParticleBase.ModelInfo.SpriteData(sprite_, this);
			return true;
		}
	}
}
