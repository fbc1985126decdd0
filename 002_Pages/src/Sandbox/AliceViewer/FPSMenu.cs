/*
 * Shows the measured frame rate, refreshed every half second from the frame on which the interval
 * ends, and a slider picking a target rate from 10 to 90. Slider values reach Configs and
 * Application.targetFrameRate through a ten-frame throttle, only after setup subscribes.
 */
using System;
using UnityEngine;
using UniRx;

namespace Sandbox.AliceViewer
{
	internal sealed class FPSMenu
	{
		private const int MIN_FPS			= 10;
		private const int MAX_FPS			= 90;

		private float fpsSlider_			= 0.25f;
		private ReactiveProperty<int> fps_	= new ReactiveProperty<int>(0);

		private float time_		= 0;
		private float frame_	= 60;

		public FPSMenu()
		{

		}

		public void setup()
		{
			fps_
				.ThrottleFrame(MIN_FPS)
				.Subscribe((fps) =>
					{
						Configs.setTargetFrameRate(fps);
						Application.targetFrameRate = fps;
					});
		}

		public void setTargetFPS(int fps)
		{
			// Inverse of the Lerp in onGUI: 60 gives 50 / 80 = 0.625, and the default 0.25 gives
			// 30.
			fpsSlider_ = (fps - MIN_FPS) / (MAX_FPS - MIN_FPS * 1.0f);
		}

		public void onGUI(Vector2 pos)
		{
			time_ += Time.deltaTime;

			if (time_ >= 0.5f)
			{ // update frames per second every 0.5 seconds
				frame_ = 1f / Time.deltaTime;
				time_ = 0;
			}

			GUI.Label(new Rect(pos.x, pos.y, 140, 40), "FPS : " + frame_);

			GUI.Label(new Rect(pos.x, pos.y + 20, 80, 20), "MaxFPS : " + fps_.Value);
			fpsSlider_ = GUI.HorizontalSlider(new Rect(pos.x + 86, pos.y + 26, 105, 20), fpsSlider_, 0, 1);
			fps_.Value		= (int)Mathf.Lerp(MIN_FPS, MAX_FPS, fpsSlider_);
		}
	}
}
