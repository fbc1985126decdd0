/*
 * Item asset holding a sprite, kind, score, sound name, velocity half-life, attraction radius and
 * strength, and pickup effect. The sprite is turned into quad data only on the first successful
 * trySetup, which each node triggers in begin.
 */
using System;
using UnityEngine;

namespace Shooting.Item
{
	public class ModelInfo : ParticleBase.ModelInfo
	{
		public enum ModeType
		{
			Score,
			PowUp,
			SpdUp,
		}


		public string				seName;


		[NonSerialized]
		public ParticleBase.ModelInfo.SpriteData	sprite;


		[SerializeField]
		private Sprite				sprite_;
		[SerializeField]
		private ModeType			mode_;
		public uint					score = 100;
		[SerializeField]
		private float				vHL_ = 0.1f;
		
		[SerializeField]
		private float				attractR_ = 3.0f;
		[SerializeField]
		private float				attractA_ = 3.0f;

		[SerializeField]
		private FxParticle.SpawnInfo	pickFx_;

		public ModeType	Mode														{ get { return mode_; } }

		public float	VHalfLife													{ get { return vHL_; } }
		public float	AttractR													{ get { return attractR_; } }
		public float	AttractA													{ get { return attractA_; } }

		public FxParticle.SpawnInfo	PickFx											{ get { return pickFx_; } }


		public override bool trySetup()
		{
			if (!base.trySetup())
			{
				return false;
			}

			// SpriteData reads the display manager of Shooting.Instance, so this needs a running
			// game.
			sprite = new ParticleBase.ModelInfo.SpriteData(sprite_, this);

			return true;
		}
	}

}
