/*
 * Builds a row of character face icons and highlights the focused one with an animated edge. setup
 * must run first so icons_ and the texture manager are set. show destroys the previous icons,
 * sorts the ids by the table's sort priority and spaces one FaceIcon per id evenly around the
 * centre. Each frame, update marks icons whose ActId equals focusActId as focused and ticks them.
 * Each icon's Edge then fades its colour in, loops an idle curve, or decays while hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI;
using PMath;


namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI {

	public class FaceIcon : MonoBehaviourEx {
		/// <summary>
		/// Tuning for the edge: fadeInATLen and idleATLen are seconds, the curves map normalized
		/// time to a blend rate between color0 and color1, and fadeOutHL is the half-life used
		/// while hidden.
		/// </summary>
		[Serializable]
		private class EdgeAnimParam {
			public float fadeInATLen = 0.4f;


			public AnimationCurve fadeInAC;


			public float idleATLen = 1.2f;


			public AnimationCurve idleAC;


			public Color color0 = new Color(1.0f, 1.0f, 1.0f, 1.0f);


			public Color color1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);


			public float fadeOutHL = 0.1f;
		}

		private class Edge {
			enum State {
				FadeIn,
				Idle,
				Hidden
			}

			public bool visible;

			private FaceIcon parent_;

			private float stateT_;

			private State state_ = State.Hidden;

			public Edge(FaceIcon parent) {
				this.parent_ = parent;
			}

			/// <summary>
			/// Advances the state timer, then either switches state or writes this frame's edge
			/// colour; a switch goes through transition, which re-enters here with dt 0 so the new
			/// state draws in the same frame.
			/// </summary>
			public void update(float dt) {
				this.stateT_ += dt;

				switch (this.state_) {
				case State.FadeIn:
					if (!this.visible) {
						this.transition(State.Hidden);
					} else if (this.AnimParam.fadeInATLen < this.stateT_) {
						this.transition(State.Idle);
					} else {
						this.setColor(
							this.AnimParam.fadeInAC.Evaluate(this.stateT_ / this.AnimParam.fadeInATLen)
						);
					}
					break;
				case State.Idle:
					if (!this.visible) {
						this.transition(State.Hidden);
					} else {
						this.setColor(this.AnimParam.idleAC.Evaluate(PMath.Statics.wrap(this.stateT_ / this.AnimParam.idleATLen, 0.0f, 1.0f)));
					}
					break;
				case State.Hidden:
					if (this.visible) {
						this.transition(State.FadeIn);
					} else {
						// While hidden, blends between color0 with zero alpha and the colour
						// currently on the outline, by a rate from fadeOutHL and dt, so each frame
						// starts from the last colour written.
						this.setColor(
							new Color(this.AnimParam.color0.r, this.AnimParam.color0.g, this.AnimParam.color0.b, 0.0f),
							this.parent_.edgeOutline_.OutlineColor,
							PMath.Statics.calcRateByHalfLife(this.AnimParam.fadeOutHL, dt)
						);
					}
					break;
				}
			}


			EdgeAnimParam AnimParam {
				get { return this.parent_.edgeAnimParam_; }
			}

			private void transition(State nextState) {
				this.stateT_ = 0.0f;
				this.state_ = nextState;
				this.update(0.0f);
			}

			private void setColor(Color a, Color b, float rate) {
				// Until the edge texture reports Complete the colour is forced to fully
				// transparent, which also makes the hidden blend start from transparent.
				var isComplete = this.parent_.edgeBody_.CurrentState == TexClusterForImage.ManagerRoot.HandlerState.Complete;
				var color = !isComplete ? new Color(0, 0, 0, 0) : Color.Lerp(a, b, rate);
				this.parent_.edgeBody_.RawImage.color = color;
				this.parent_.edgeOutline_.setOutlineColor(color);
			}

			private void setColor(float rate) {
				this.setColor(this.AnimParam.color0, this.AnimParam.color1, rate);
			}
		}

		
		public bool focused;


		[SerializeField]
		private Core.UI.OutlineEx edgeOutline_;


		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster edgeBody_;


		[SerializeField]
		private EdgeAnimParam edgeAnimParam_;


		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster body_;


		[SerializeField]
		private Material bodyMatNml_;


		[SerializeField]
		private Material bodyMatDrk_;


		private Edge edge_;

		#region Properties.

		public uint ActId {
			get;
			private set;
		}

		#endregion


		#region Public functions.

		public void setup(
			uint actId,
			TexClusterForImage.ManagerRoot texMngr,
			bool colored
		) {
			this.ActId = actId;

			// Setup.
			this.body_.setup(texMngr);
			// colored false picks the dark material; FaceIconsRoot passes the negated having flag
			// here.
			this.body_.RawImage.material = !colored ? this.bodyMatDrk_ : this.bodyMatNml_;

			this.edgeBody_.setup(texMngr);

			// Get a mini-icon name.
			var iconName = Singleton<ActressTableAccessor>.Instance.getMiniIcon(actId);

			// Load.
			this.body_.load(iconName, iconName);
			this.edgeBody_.load(iconName, iconName);

			// Create edge.
			this.edge_ = new Edge(this);
		}
		
		/// <summary>
		/// Relies on edge_, which only setup creates.
		/// </summary>
		public void update(float dt) {
			this.edge_.visible = this.focused;
			this.edge_.update(dt);
		}
		
		#endregion
	}

	public class FaceIconsRoot : MonoBehaviourEx {


		#region Editor Settings.

		[SerializeField]
		private FaceIcon iconPrefab_;


		[SerializeField]
		private float sepWidth_ = 80.0f;

		#endregion


		#region Instance public properties (outer control).

		public uint focusActId;

		#endregion


		#region Instance private fields (outer ref).

		TexClusterForImage.ManagerRoot texMngr_;

		#endregion


		#region Instance private fields.

		FaceIcon[] icons_;

		#endregion


		#region Public functions.

		public void setup(TexClusterForImage.ManagerRoot texMngr) {
			this.texMngr_ = texMngr;

			this.icons_ = Container.Statics.empAry<FaceIcon>();
		}

		public void show(uint[] actIds, bool[] having) {
			foreach (var eachIcon in this.icons_) {
				Destroy(eachIcon.gameObject);
			}
			// Each id is paired with having at the same index before sorting, so the flag stays
			// with its id; having must be at least as long as actIds.
			this.icons_ = actIds
				.Select((uint actId, int i) => { return new KeyValuePair<uint, bool>(actId, having[i]); })
				.OrderBy((actIdPair) => {
					return Singleton<ActressTableAccessor>.Instance.getSortPriority(actIdPair.Key);
				})
				.Select((actIdPair, i) => {
					var icon = Instantiate<FaceIcon>(this.iconPrefab_, this.transform, false);
					icon.setup(actIdPair.Key, this.texMngr_, !actIdPair.Value);
					icon.rectTransform.anchoredPosition = new Vector2(
						this.sepWidth_ * (i - (actIds.Length - 1) / 2.0f),
						0.0f
					);
					return icon;
				})
				.ToArray();
		}
		
		public void update(float dt) {
			foreach (var eachFaceIcon in this.icons_) {
				eachFaceIcon.focused = eachFaceIcon.ActId == this.focusActId;
				eachFaceIcon.update(dt);
			}
		}

		#endregion
	}

}
