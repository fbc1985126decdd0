/*
 * Runs one timed play of a shooter. setup prepares the managers, binds each pattern prefab to the
 * wave entry of the same name and sorts the wave commands by time. beginGame clears everything and
 * spawns the player ship, and update is then called every frame. While a play runs, update moves
 * the player, fires its spread and starts the waves that are due, steps every manager, then checks
 * shot hits, player hits and pickups before ticking the timer. Score, power-up level and deaths
 * live in the ScoreManager, while speed and invincibility live here. endGame stops the play and
 * passes the scores to onEnd, or calls onTitle when nothing was scored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using InputSystem;
using Shooting.Unit;
using Shooting.Unit.Character;

namespace Shooting
{
	/// <summary>
	/// One play: the waves of WaveFlowData spawn their patterns over time, the player's ship follows the drag
	/// and fires, hits and pickups score, and the game ends when the time runs out.
	/// </summary>
	public class GameManager : MonoBehaviourEx
	{
		// Half size of the play area (the item manager's cull size).
		static readonly Vector2 sAreaHalf_g = new Vector2(6.0f, 10.0f);

		[SerializeField] private WaveFlowData		wave_;
		/// <summary>
		/// Matched by prefab name against the pattern names that the wave data lists in setup; a
		/// prefab with no matching name is never used.
		/// </summary>
		[SerializeField] private PatternBase[]		patterns_;
		[SerializeField] private ModelInfo			playerModel_;
		[SerializeField] private ModelInfo			shotModel_;
		[SerializeField] private float				shotInterval_ = 0.15f;
		[SerializeField] private float				shotSpeed_ = 12.0f;
		[SerializeField] private float				playerSpeedUp_ = 0.2f;
		[SerializeField] private float				invincibleTime_ = 2.0f;
		[SerializeField] private float				gameTime_ = 60.0f;
		[SerializeField] private string				hitSe_;

		[SerializeField] private Background.Root		bg_;
		[SerializeField] private Unit.Character.Manager	enemies_;
		[SerializeField] private Unit.Character.Manager	shots_;
		[SerializeField] private Unit.Character.Manager	enemyShots_;
		[SerializeField] private Item.Manager			items_;
		[SerializeField] private FxParticle				fx_;
		[SerializeField] private ScoreManager			score_;
		[SerializeField] private TimeManager			time_;

		/// <summary>
		/// Filled by wave_.createPatternList. An entry stays unloaded, and its waves are skipped,
		/// unless a prefab in patterns_ has the same name.
		/// </summary>
		private Dictionary<string, PatternObject>	patternList_ = new Dictionary<string, PatternObject>();
		/// <summary>
		/// A sorted copy of the wave commands, so sorting never reorders wave_.commandData.
		/// waveIdx_ is the next command to start and waveT_ is the play time it is compared with.
		/// </summary>
		private WaveCommandData[]	waveCmds_;
		private int					waveIdx_;
		private float				waveT_;
		private float				shotT_;
		/// <summary>
		/// Seconds of invincibility left after a hit; while this is above zero, hitPlayer counts it
		/// down and skips collision.
		/// </summary>
		private float				invincible_;
		/// <summary>
		/// Multiplier on drag movement: 1 at the start and after a hit, raised by playerSpeedUp_
		/// for each speed item.
		/// </summary>
		private float				speedRate_;
		/// <summary>
		/// True from beginGame until endGame. While false, update still moves the managers but does
		/// no input, spawning, collision or timing.
		/// </summary>
		private bool				isPlaying_;

		private Action<uint, uint>	onEnd_;
		private Action				onTitle_;

		/// <summary>
		/// Its Target is the ship node in shots_, which is used for movement, as the muzzle
		/// position and in every player collision.
		/// </summary>
		public ControllerBase	Player	{ get; private set; }

		/// <summary>
		/// The bounds are strict, so a point exactly on the edge, such as x = 6, counts as outside.
		/// </summary>
		public static bool isInArea(Vector2 pos)
		{
			return Mathf.Abs(pos.x) < sAreaHalf_g.x && Mathf.Abs(pos.y) < sAreaHalf_g.y;
		}

		/// <summary>
		/// onEnd gets the score and high score of a finished play, onTitle is called when a play ends
		/// with nothing scored. The Observable emits once the patterns are ready.
		/// </summary>
		public IObservable<UniRx.Unit> setup(Action<uint, uint> onEnd, Action onTitle)
		{
			onEnd_ = onEnd;
			onTitle_ = onTitle;

			bg_.setup();
			enemies_.setup();
			shots_.setup();
			enemyShots_.setup();
			items_.setup();
			fx_.setup();
			score_.setup();
			time_.setup();

			// The patterns come with the prefab; each wave name finds the one of its name.
			wave_.createPatternList(ref patternList_);
			foreach (var pattern in patterns_)
			{
				PatternObject obj;
				if (patternList_.TryGetValue(pattern.name, out obj))
				{
					obj.pattern = pattern;
					obj.isLoaded = true;
				}
			}
			// Commands with equal timers start in the same frame, so their relative order after
			// sorting does not matter to spawnWaves.
			waveCmds_ = (WaveCommandData[])wave_.commandData.Clone();
			Array.Sort(waveCmds_, (a, b) => a.timer.CompareTo(b.timer));

			if (Shooting.titleBgm != null)
			{
				Shooting.playBGM(Shooting.titleBgm);
			}
			// The patterns are bound synchronously above, so the Observable emits at once.
			return Observable.ReturnUnit();
		}

		public void beginGame()
		{
			// Clearing every manager first lets beginGame start a fresh play after an earlier one
			// has ended.
			enemies_.removeAll();
			shots_.removeAll();
			enemyShots_.removeAll();
			items_.removeAll();
			fx_.removeAll();
			score_.clear();
			time_.setTimer(gameTime_);
			time_.start();

			waveIdx_ = 0;
			waveT_ = 0.0f;
			shotT_ = 0.0f;
			invincible_ = 0.0f;
			speedRate_ = 1.0f;
			// The ship goes into shots_ at y = -6 (60% of the half height below the centre);
			// hitEnemies tells it apart from real shots by its controller.
			Player = new ControllerPlayer();
			shots_.spawn(playerModel_, Player, new Vector2(0.0f, -sAreaHalf_g.y * 0.6f));
			isPlaying_ = true;

			if (Shooting.gameBgm != null)
			{
				Shooting.playBGM(Shooting.gameBgm);
			}
		}

		/// <summary>
		/// The managers step even when no play runs, so objects keep moving after the end;
		/// collisions and the timer run only while playing.
		/// </summary>
		public void update(float dt, FingerInput fInput)
		{
			bg_.update(dt);
			if (isPlaying_)
			{
				movePlayer(dt, fInput);
				spawnWaves(dt);
			}
			enemies_.update(dt);
			shots_.update(dt);
			enemyShots_.update(dt);
			items_.update(dt);
			fx_.update(dt);
			if (!isPlaying_)
			{
				return;
			}

			// Collisions run after every manager has moved, so they test this frame's positions.
			hitEnemies();
			hitPlayer(dt);
			pickItems();

			time_.update(dt);
			if (time_.IsTimeOver)
			{
				endGame();
			}
		}

		/// <summary>
		/// Bullets are spawned only during a play, so enemies still on screen after the end fire
		/// nothing.
		/// </summary>
		public void fireEnemy(ModelInfo bullet, Vector2 pos, Vector2 v)
		{
			if (isPlaying_)
			{
				enemyShots_.spawn(bullet, new ControllerShot(v), pos);
			}
		}

		/// <summary>
		/// Unlike fireEnemy, this spawns whether or not a play is running; the node's life starts
		/// at the model's life.
		/// </summary>
		public void spawnEnemy(ModelInfoEnemy model, Vector2 pos, bool xinvert, bool yinvert)
		{
			var ctrl = new ControllerEnemy();
			ctrl.xinvert = xinvert;
			ctrl.yinvert = yinvert;
			enemies_.spawn(model, ctrl, pos, model.life);
		}

		private void movePlayer(float dt, FingerInput fInput)
		{
			var target = Player.Target;
			if (fInput.IsLastDragged)
			{
				// The ship moves as far as the finger did, in world units.
				var cam = Shooting.Instance.DisplayManager.MainCamera;
				// The pixel delta is scaled by the world height per pixel. For example,
				// orthographicSize 10 on a 1000-pixel screen turns a 50-pixel drag into 1 unit at
				// speedRate_ 1.
				var d = fInput.LastDraggedParam.dstPos - fInput.LastDraggedParam.srcPos;
				var pos = target.pos + d * (cam.orthographicSize * 2.0f / Screen.height) * speedRate_;
				// The clamp includes the edges, unlike isInArea.
				target.pos = new Vector2(Mathf.Clamp(pos.x, -sAreaHalf_g.x, sAreaHalf_g.x), Mathf.Clamp(pos.y, -sAreaHalf_g.y, sAreaHalf_g.y));
			}

			// Each power-up adds one more shot to the spread.
			shotT_ += dt;
			// At most one volley fires per call, so a long frame does not fire twice.
			if (shotT_ < shotInterval_)
			{
				return;
			}
			shotT_ = 0.0f;
			// With powupLevel 2, n = 3 and vx is -1.5, 0 and 1.5, a fan centred on straight up;
			// every shot keeps upward speed shotSpeed_.
			var n = score_.powupLevel + 1;
			for (int i = 0; i < n; ++i)
			{
				var vx = (i - (n - 1) * 0.5f) * 1.5f;
				shots_.spawn(shotModel_, new ControllerShot(new Vector2(vx, shotSpeed_)), target.pos);
			}
		}

		private void spawnWaves(float dt)
		{
			waveT_ += dt;
			// Several commands can start in one frame. The index advances even past an inactive
			// command or an unloaded pattern, so such a command is dropped for the rest of this
			// play.
			while (waveIdx_ < waveCmds_.Length && waveCmds_[waveIdx_].timer <= waveT_)
			{
				var cmd = waveCmds_[waveIdx_++];
				PatternObject obj;
				if (cmd.active && patternList_.TryGetValue(cmd.waveName, out obj) && obj.isLoaded)
				{
					obj.pattern.spawn(cmd.pos, cmd.xinvert, cmd.yinvert);
				}
			}
		}

		/// <summary>
		/// Compares squared distance with the squared radius sum, avoiding a square root; circles
		/// that exactly touch do not count as a hit.
		/// </summary>
		private static bool isHit(ParticleBase.ElemNode<ModelInfo> a, ParticleBase.ElemNode<ModelInfo> b)
		{
			var r = a.info.colRadius + b.info.colRadius;
			return (a.pos - b.pos).sqrMagnitude < r * r;
		}

		private void hitEnemies()
		{
			// Each live shot hits at most one enemy, the first overlapping one in the active list.
			for (var s = shots_.ActiveNodes; s != null; s = s.next)
			{
				var shot = (Unit.Character.ElemNode)s;
				// The player ship is in this list too, and shots already spent earlier in this
				// pass have life 0.
				if (shot.ctrl == Player || shot.life <= 0)
				{
					continue;
				}
				for (var e = enemies_.ActiveNodes; e != null; e = e.next)
				{
					var enemy = (Unit.Character.ElemNode)e;
					if (enemy.life <= 0 || !isHit(shot, enemy))
					{
						continue;
					}
					shot.life = 0;
					// Score, drop and sound come only on the hit that takes life to exactly zero;
					// enemies already at zero are skipped above.
					if (--enemy.life == 0)
					{
						var model = (ModelInfoEnemy)enemy.info;
						score_.addScore(model.score);
						if (model.drop != null)
						{
							items_.spawn(model.drop, enemy.pos);
						}
						Shooting.playSE(hitSe_);
					}
					break;
				}
			}
		}

		/// <summary>
		/// While invincible, the timer counts down instead of testing; the first frame after it
		/// reaches zero or below tests again.
		/// </summary>
		private void hitPlayer(float dt)
		{
			if (invincible_ > 0.0f)
			{
				invincible_ -= dt;
				return;
			}
			var target = Player.Target;
			// The || stops at the first match, so the player takes at most one hit per frame.
			if (hitsAny(target, enemyShots_) || hitsAny(target, enemies_))
			{
				onPlayerHit();
			}
		}

		/// <summary>
		/// Returns true on the first node in mgr's active list that overlaps target.
		/// </summary>
		private static bool hitsAny(ParticleBase.ElemNode<ModelInfo> target, Unit.Character.Manager mgr)
		{
			for (var e = mgr.ActiveNodes; e != null; e = e.next)
			{
				if (isHit(target, e))
				{
					return true;
				}
			}
			return false;
		}

		// A hit costs the power-ups and counts a death; the play goes on until the time is over.
		private void onPlayerHit()
		{
			// The new invincibility is counted down by hitPlayer from the next frame on.
			score_.deadCount++;
			score_.powupLevel = 0;
			speedRate_ = 1.0f;
			invincible_ = invincibleTime_;
		}

		private void pickItems()
		{
			var target = Player.Target;
			// next is read before the item is freed, so freeing it does not end the walk.
			for (var p = items_.ActiveNodes; p != null; )
			{
				var item = p;
				p = p.next;
				var r = item.info.colRadius + target.info.colRadius;
				if ((item.pos - target.pos).sqrMagnitude >= r * r)
				{
					continue;
				}
				var info = item.info;
				// A mode not listed here still plays its effect and sound and is freed.
				switch (info.Mode)
				{
					case Item.ModelInfo.ModeType.Score:	score_.addScore(info.score);	break;
					case Item.ModelInfo.ModeType.PowUp:	score_.powupLevel++;			break;
					case Item.ModelInfo.ModeType.SpdUp:	speedRate_ += playerSpeedUp_;	break;
				}
				fx_.spawn(info.PickFx, item.pos);
				Shooting.playSE(info.seName);
				item.attachMeFree();
			}
		}

		private void endGame()
		{
			// Clearing the flag first makes later update calls skip collisions and timing at once.
			isPlaying_ = false;
			time_.stop();
			// onGameOver runs before Score and HighScore are read for the callbacks.
			score_.onGameOver();
			// A play run to its end is what the story reads as cleared.
			Shooting.isPlayed = true;
			if (score_.Score == 0)
			{
				onTitle_();
				return;
			}
			onEnd_(score_.Score, score_.HighScore);
		}
	}
}
