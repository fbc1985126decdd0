/*
 * Base score panel with empty virtual setup and countup hooks. The march result page calls setup
 * first and countup after a delay, and MarchScore overrides both.
 */
using System;
using UnityEngine;
using Common.PageLayout;
using WebApi.Decoder;
using Debug = UnityEngine.Debug;
using Effect;
using UI;
using Config;
using Color = UnityEngine.Color;
using Constants;
using static Extensions;
using Pages.Frame.QuestTop;
using UI.NumericText;
using UniRx;
using PMath;
using Object = UnityEngine.Object;

namespace Pages.Frame.StageResult.SubPages
{
	/// <summary>
	/// 結果.経験値担当
	/// </summary>
	[AddComponentMenu("Pages/Frame/StageResult/SubPages/Score")]
	public class Score : MonoBehaviourEx
	{

		public virtual void setup()
		{
		}

		public virtual void countup()
		{
		}
	}


	
}
