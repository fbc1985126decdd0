/*
 * Drives the stage player in a test scene. It fetches user properties and sets up sound, creates
 * one avatar per fixed character ID, and waits for all of them to load. It then sets up the
 * player's stages, hides the loading mask, and starts forwarding Update and LateUpdate to the
 * player. Each play button shows its stage with a random selection of the loaded avatars, hiding
 * any stage already shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

using Sandbox.BenchmarkTester.Movie;
using Sound;
using Avatar = Sandbox.BenchmarkTester.Movie.Avatar;

namespace Sandbox.BenchmarkTester
{
	public class MovieTest : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject loadingMask_;

		[SerializeField]
		private Sandbox.BenchmarkTester.Movie.Player player_;

		[SerializeField]
		private UI.UIButtonEx[] playButtons_;

		[SerializeField]
		private string[] stageNames_;

		[SerializeField]
		private string[] avatarMotNames_;



		//================================================================================
		// var
		//================================================================================
		private bool isInit_;
		private Sandbox.BenchmarkTester.Movie.Avatar[] avatars_;



		//================================================================================
		// function
		//================================================================================
		private void Start()
		{
			// Shuffles an index array over all avatars, then returns the avatars at the first len
			// shuffled indices, so every pick is distinct and len must not exceed the avatar
			// count. For example, with 6 avatars and len 4, four distinct avatars come back in
			// random order.
			Func<int, Avatar[]> getRandomAvatars =
				len =>
				{
					var idcs = new int[avatars_.Length];
					for(int i = 0; i < avatars_.Length; i++) { idcs[i] = i; }

					for(int i = 0; i < avatars_.Length; i++)
					{
						// j ranges from i to the end, so every order is equally likely.
						var j = UnityEngine.Random.Range(i, avatars_.Length);
						var tmp = idcs[i];
						idcs[i] = idcs[j];
						idcs[j] = tmp;
					}

					var ret = new Avatar[len];
					for(int i = 0; i < len; i++)
					{
						ret[i] = avatars_[idcs[i]];
					}
					return ret;
				};

			// Button i plays stage i, so playButtons_ needs at least as many entries as
			// stageNames_. capI gives each listener its own copy of the index instead of the
			// shared loop variable.
			for(int i = 0; i < stageNames_.Length; i++)
			{
				var capI = i;
				playButtons_[capI].onClick.AddListener(() =>
													   {
															// Hiding first avoids the error show reports when a
															// stage is still visible. It also takes the avatars
															// back before a new random set is drawn.
															if(player_.Visible) { player_.hide(); }
															player_.show(stageNames_[capI], getRandomAvatars(player_.getAvatarCount(stageNames_[capI])));
													   });
			}

			gameInitStream()
				.SelectMany(_ =>
				{
					var charas =
						new[]
						{
							"cbase_001_04",
							"cbase_002_04",
							"cbase_003_04",
							"cbase_004_04",
							"cbase_005_04",
							"cbase_006_04",
						}
						.Select(i => new UserData.Chara(
														StrId.cnv(i),
														1,
														0,
														0,
														0,
														0,
														null,
														null,
														null,
														null,
														null,
														0))
						.ToArray();

					avatars_ = charas.Select(i => new Avatar(i, null, avatarMotNames_))
									 .ToArray();

					// Each avatar gets a per-frame stream that completes on the first frame
					// IsLoaded is true. Zip emits once every one of those streams has emitted.
					return avatars_.Select(i => UpdateAsObservable()
													.First(__ => i.IsLoaded))
								   .Zip();
				})
				.Select(_ => Unit.Default)
				.SelectMany(_ => player_.setup(stageNames_))
				.Subscribe(_ =>
				{
					// Update and LateUpdate do nothing until this runs, so the player is never
					// driven before its stages exist.
					isInit_ = true;
					loadingMask_.SetActive(false);
				});
		}

		private void Update()
		{
			if(!isInit_) { return; }

			player_.update();
		}

		private void LateUpdate()
		{
			if(!isInit_) { return; }


			player_.lateUpdate();
		}

		private void OnDestroy()
		{
			if(avatars_ != null) { foreach(var i in avatars_) { i.Dispose(); } }
			avatars_ = null;
		}

		private IObservable<Unit> gameInitStream()
		{
			var ret =
				WebApi.Caller.api_user_get_property(
					new Dictionary<string, object> { { "need_profile" , true }
												   , { "need_resource" , true }
												   , { "need_max_resource" , true }
												   , { "need_actresses" , true }
												   , { "need_units" , true }
												   , { "need_weapons" , true }
												   , { "need_equipments" , true }
												   , { "need_accessories" , true }
												   , { "need_costumes" , true }
												   , { "need_parties" , true }
												   , { "need_items" , true }
												   , { "need_memocas" , true }
												   , { "need_titles" , true }
												   , { "need_capacities" , true }
												   , { "need_item_effects" , true }
												   , { "need_olders" , true }
												   , { "need_tutorial_progress" , true }
												   , { "need_expiration_items" , true }
												   , { "need_setting" , true }
												   , { "need_analyze_orders" , true }
												   , { "need_exchange_resources" , true }
					}) //nt:api/user/getProperty
					.Select(r =>
					{
						UserStatus.Instance.updateUserParams(r.Result);
						return Unit.Default;
					});

			// サウンドの初期化はUserStatus情報に依存しているので、このタイミングで

			ret =
				ret.SelectMany(_ => Sound.Player.setupAsObservable())
					.Select(_ =>
					{
						// The voice player is added to the core sound player's object only after
						// Sound.Player setup has emitted.
						var coreSound = Configs.SoundCorePlayer;
						coreSound.gameObject.AddComponent<AliceVoicePlayer>().setup();
						return Unit.Default;
					});

			return ret;
		}
	}
}
