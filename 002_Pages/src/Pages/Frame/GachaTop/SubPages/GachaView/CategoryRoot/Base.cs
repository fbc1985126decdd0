#pragma warning disable 1591

using System;
using UniRx;

namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
	/// <summary>
	/// Category view of a draw: the stage with the pickup character's model, the monitor, and a
	/// small state machine (wait for a model, then idle) that the categories fill in.
	/// </summary>
	public abstract class Base : MonoBehaviourEx
	{
		// ================================================================ state machine

		public class StateMachine
		{
			public abstract class StateBase
			{
				private readonly StateCheckGacha parent_;
				protected float timeCnt_;

				protected StateBase(StateCheckGacha parent) { parent_ = parent; }

				protected Base Tgt { get { return parent_.Tgt; } }
				protected StateIdle StateIdle { get { return parent_.Idle; } }
				protected StateWaitModel StateWaitModel { get { return parent_.WaitModel; } }

				protected void transition(StateBase next) { parent_.transition(next); }

				protected virtual void enter() { }
				protected virtual void tick() { }

				internal void doEnter() { timeCnt_ = 0f; enter(); }
				internal void doTick(float dt) { timeCnt_ += dt; tick(); }
			}

			/// <summary>The model is up; categories rotate the pickups here.</summary>
			public abstract class StateIdle : StateBase
			{
				protected StateIdle(StateCheckGacha parent) : base(parent) { }
			}

			/// <summary>A model is being loaded; the change's callback leaves this state.</summary>
			public class StateWaitModel : StateBase
			{
				public StateWaitModel(StateCheckGacha parent) : base(parent) { }
			}

			/// <summary>Holds the category's states and the current one.</summary>
			public sealed class StateCheckGacha
			{
				private StateBase cur_;

				public Base Tgt { get; private set; }
				public StateIdle Idle { get; private set; }
				public StateWaitModel WaitModel { get; private set; }

				internal StateCheckGacha(Base tgt)
				{
					Tgt = tgt;
					Idle = tgt.getStateIdle(this);
					WaitModel = tgt.getStateWaitModel(this);
				}

				internal void transition(StateBase next)
				{
					cur_ = next;
					if (next != null) { next.doEnter(); }
				}

				internal void update(float dt)
				{
					if (cur_ != null) { cur_.doTick(dt); }
				}
			}
		}

		// ================================================================ cfgs

		[UnityEngine.SerializeField]
		protected MonitorUI.Base monitorUI_;

		/// <summary>Message format of the play confirmation, one a cost type (Gem, Ticket, PromoTicket).</summary>
		[UnityEngine.SerializeField]
		string[] playWarnMsgIds_ = new string[0];

		// ================================================================ vars

		/// <summary>While true, the categories that switch draws follow the selection.</summary>
		public bool followCurEntry = true;

		protected GachaManager.EntryInfo entryInfo_;

		Main parent_;
		StageBuilder stage_;
		StateMachine.StateCheckGacha sm_;
		int loadingCnt_;

		// ================================================================ props

		public Main Parent { get { return parent_; } }

		protected GachaManager GachaMngr { get { return parent_.GachaMngr; } }

		protected bool IsLoadingNow { get { return loadingCnt_ > 0; } }

		protected abstract UnityEngine.Rect StageVpRect { get; }

		protected virtual float StageCamShift { get { return 0f; } }

		/// <summary>The character whose model is shown first.</summary>
		protected abstract UserData.Chara FirstChara { get; }

		// ================================================================ impl

		public virtual void show(Main parent, TexClusterForImage.ManagerRoot texMngr, Action cb = null)
		{
			parent_ = parent;
			entryInfo_ = GachaMngr.Current;
			monitorUI_.setup(this, texMngr);

			sm_ = new StateMachine.StateCheckGacha(this);
			sm_.transition(sm_.WaitModel);

			stage_ = new StageBuilder(gameObject);
			stage_.initialize();
			++loadingCnt_;
			stage_.createStage(entryInfo_.stageName, FirstChara, StageVpRect)
				.Subscribe(_ =>
				{
					--loadingCnt_;
					monitorUI_.show(GachaMngr);
					sm_.transition(sm_.Idle);
				})
				.AddTo(gameObject);
		}

		public virtual void update(float dt)
		{
			if (sm_ != null) { sm_.update(dt); }
			if (stage_ != null)
			{
				stage_.update(dt, StageVpRect);
				if (stage_.Stage != null) { stage_.Stage.setCameraShift(StageCamShift); }
			}
			monitorUI_.update(dt);
		}

		public void releaseStage()
		{
			if (stage_ != null) { stage_.release(); }
		}

		/// <summary>Loads chara's model, then takes the previous ones away and calls onEnd.</summary>
		protected void changeModel(UserData.Chara chara, bool waitEndAnim, Action onEnd)
		{
			var old = stage_.Avatars.ToArray();
			++loadingCnt_;
			stage_.createModel(chara, waitEndAnim)
				.Subscribe(_ =>
				{
					--loadingCnt_;
					foreach (var a in old) { stage_.removeModel(a); }
					if (onEnd != null) { onEnd(); }
				})
				.AddTo(gameObject);
		}

		protected string getGachaPlayWarnMsg(GachaManager.CostType costType)
		{
			var i = (int)costType;
			return i < playWarnMsgIds_.Length ? playWarnMsgIds_[i] : null;
		}

		protected abstract StateMachine.StateIdle getStateIdle(StateMachine.StateCheckGacha parent);

		protected abstract StateMachine.StateWaitModel getStateWaitModel(StateMachine.StateCheckGacha parent);
	}
}
