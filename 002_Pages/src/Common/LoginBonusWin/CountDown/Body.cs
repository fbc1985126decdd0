/*
 * Shows how long remains until a countdown time, then hands its rewards to a reward window. create
 * loads a prefab named after the countdown id, from an asset bundle or scene resources,
 * instantiates it and calls setup. setup fills the day, hour and minute digits from the gap
 * between the target time and the server clock, and fires an animation chosen from that gap. After
 * waitShowRwdTime_ seconds it opens the inbox reward window, whose close runs onClose and destroys
 * this object.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;

namespace Common.LoginBonusWin.CountDown
{
	/**
	 * CountDownの表示
	 */
	public class Body : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		private global::UI.NumericText.Root date_;
		[UnityEngine.SerializeField]
		private global::UI.NumericText.Root hour_;
		[UnityEngine.SerializeField]
		private global::UI.NumericText.Root minute_;
		[UnityEngine.SerializeField]
		private Animator anim_;
		/// <summary>
		/// Trigger hashes are shared by all instances and computed on first setup; 0 means not
		/// computed yet.
		/// </summary>
		private static int anim1DayThatsAllH_g = 0;
		private static int anim24HourH_g = 0;
		private static int animThatDayH_g = 0;
		/// <summary>
		/// Seconds from setup until the reward window opens.
		/// </summary>
		[UnityEngine.SerializeField]
		private float waitShowRwdTime_ = 5;

		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			Transform parent,
			WebApi.Decoder.CommonCountDownType countDownType,
			Action onClose = null)
		{
			string prefabName = Singleton<Count_DownTableAccessor>.Instance.getPrefabName(countDownType.CountDownId);
			string abName = ResourcesEs.Root.getAbName(prefabName);
			IObservable<GameObject> loadHttp =
				(!string.IsNullOrEmpty(abName)) ?
				(IO.AsyncAssetLoader	//actId毎の差分管理なのでAssetBundle
					.loadAssetBundleAsync(abName)
					.loadAsync<GameObject>(prefabName)) :
				SceneResources.loadAsync<GameObject>(prefabName);	//初版のものなのでInProrum

			loadHttp
				.Select(i=>
					{
						GameObject go = GameObject.Instantiate(i);
						go.transform.SetParent(parent ?? Pages.FramePageController.WindowRoot, false);
						return go.GetComponent<Body>();
					})
				.Subscribe(r=>
				{
					r.setup(texMngr, parent, countDownType, onClose);
				});
		}
		
		private void setup(
			TexClusterForImage.ManagerRoot texMngr,
			Transform parent,
			WebApi.Decoder.CommonCountDownType countDownType,
			Action onClose)
		{
			if(anim1DayThatsAllH_g == 0){ anim1DayThatsAllH_g = Animator.StringToHash("1DayThatsAll"); }
			if(anim24HourH_g == 0){ anim24HourH_g = Animator.StringToHash("24Hour"); }
			if(animThatDayH_g == 0){ animThatDayH_g = Animator.StringToHash("thatDay"); }
			int animType = setCountDown(countDownType.CountEndAt);
			anim_.SetTrigger(animType);
			Observable
				.Timer(TimeSpan.FromSeconds(waitShowRwdTime_))
				.TakeUntilDestroy(gameObject)
				.Subscribe(_ =>
				{
					// 報酬inbox格納
					Common.RewardWin.Body.createForCountDown(
						texMngr,
						countDownType.ToInbox.ToArray(),
						Singleton<Count_DownTableAccessor>.Instance.getRwdWinMessage(countDownType.CountDownId),
						new Action(()=>
						{
							onClose?.Invoke();
							GameObject.Destroy(gameObject);
						}),
						rectTransform);
				});
		}

		/// <summary>
		/// Picks the trigger from the remaining time. For 1 day 3 hours it returns "1DayThatsAll";
		/// for 0 days 5 hours it returns "24Hour"; under a minute left, or a time already past
		/// where every part is zero or negative, it returns "thatDay".
		/// </summary>
		private int setCountDown(long countDownAt)
		{
			DateTimeOffset countDownDto = Timer.Statics.uts2JPTime(countDownAt);
			DateTimeOffset nowDto = Timer.ServerClock.CurrentJP;
			TimeSpan ts = (countDownDto - nowDto);
			date_.setValue(ts.Days, true);
			hour_.setValue(ts.Hours, true);
			minute_.setValue(ts.Minutes, true);

			if(0 < ts.Days)
			{
				return anim1DayThatsAllH_g;
			}
			else if(0 < ts.Hours || 0 < ts.Minutes)
			{
				return anim24HourH_g;
			}
			else
			{
				return animThatDayH_g;
			}
		}
	}
}
