/*
 * A scenario-namespace subclass of the glitch-monitor fade handler that only forwards Awake and
 * Update to the base class.
 */
using UnityEngine;
using PMath;

namespace Scenario.VideoNoise
{ 
	public class Handler : Common.Fx.GlitchMonitor.FadeIO.Handler
	{
		public Handler()
		{
		}

		protected override void Awake()
		{
			base.Awake();
		}

		private void Start()
		{
		}

		protected override void Update()
		{
			base.Update();
		}
	} // class Handler
} // namespace Scenario.VideoNoise
