/*
 * Simulates swinging bones. setup turns the transform hierarchy into pinned arrays of bones,
 * collision spheres and nodes, linked by raw pointers, and hands the body's address to a native
 * plugin. Each LateUpdate, refreshBone pushes the transforms' local pose and node parameters into
 * those arrays. The plugin then steps the simulation, and fallbackPhys2Bone copies the simulated
 * rotations back onto node transforms. update and reset do nothing until setup has run. The pinned
 * arrays are released in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PhysBone.Data;
using PMath;

namespace PhysBone{
/// <summary>
/// Body.
/// </summary>
public class Body : MonoBehaviourEx{
	/// <summary>
	/// The k.
	/// </summary>
	public float k=300f;
	/// <summary>
	/// The g.
	/// </summary>
	public Vector3 g=new Vector3(0f,-5f,0f);

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PhysBone.Body"/> is pause.
	/// </summary>
	/// <value><c>true</c> if pause; otherwise, <c>false</c>.</value>
	public bool Pause{get;set;}
	/// <summary>
	/// This value and the next two are copied into RawBody only once, in setup, so edits made
	/// afterwards do not reach the plugin.
	/// </summary>
	[SerializeField]
	private float forceResetLength_=10f;
	[SerializeField]
	private float maxDeltaT_=0.03f;
	[SerializeField]
	private int maxItrNum_=7;

	/// <summary>
	/// Slot i matches rawBones_ slot i. It covers the root plus every transform on the path from
	/// the root to a Collision.
	/// </summary>
	private Elem[] elems_;
	private Elem rootElem_;
	private ShareVar<RawBody> rawBody_;
	private ShareAry<RawBone> rawBones_;
	private ShareAry<RawColiSphere> rawColis_;
	private ShareAry<RawNode> rawNodes_;
	private bool isReady_;
	private DtSampler dtSmpl_=new DtSampler(20);

	/// <summary>
	/// Elem.
	/// </summary>
	private class Elem{
		/// <summary>
		/// The trans.
		/// </summary>
		public readonly Transform trans;
		/// <summary>
		/// The coli.
		/// </summary>
		public readonly Collision coli;
		/// <summary>
		/// The node.
		/// </summary>
		public readonly Node node;
		/// <summary>
		/// The raw bone.
		/// </summary>
		public unsafe RawBone* rawBone;

		public Elem(Transform trans){
			this.trans=trans;
			coli=trans.GetComponent<Collision>();
			node=trans.GetComponent<Node>();
		}
	}

	/// <summary>
	/// Setup this instance.
	/// </summary>
	public unsafe void setup(){
		if (isReady_){
			return;
		}

		{
			// Recursive depth-first visit of all descendants, excluding the starting transform.
			Action<Transform,Action<Transform>> loopTrans=null;
			loopTrans=(trans,proc)=>{
				for (int i=0;i<trans.childCount;++i){
					var cld=trans.GetChild(i);
					proc(cld);
					loopTrans(cld,proc);
				}
			};

			var coliLst=new List<Collision>();
			loopTrans(transform,(t)=>{
				var coli = t.GetComponent<Collision>();
				if (coli!=null){
					coliLst.Add(coli);
				}
			});

			// Each collision's parent chain is added until it meets a transform already in the
			// set. For example, with root/A/B and root/A/C both having a Collision, B and A are
			// added, then C stops at A. A Node that has no Collision below it is therefore left
			// out.
			var trnsHst=new HashSet<Transform>();
			trnsHst.Add(transform);

			foreach(var i in coliLst){
				var p=i.transform;
				while(true){
					if (p==null){
						Diagnostics.Error.warn(string.Empty);
						break;
					}

					if (!trnsHst.Add(p)){
						break;
					}
					p=p.parent;
				}
			}

			elems_=trnsHst.Select(i=>new Elem(i)).ToArray();
		}
		var trns2elmMap=new Dictionary<Transform,Elem>();
		foreach(var i in elems_){
			trns2elmMap.Add(i.trans,i);
		}

		Func<Transform,Elem> tryGetElem=(t)=>{
			Elem e;
			if (t!=null && trns2elmMap.TryGetValue(t,out e)){
				return e;
			}
			return null;
		};

		rawBody_=new ShareVar<RawBody>(default(RawBody));

		rawBones_=new ShareAry<RawBone>(elems_.Length);
		rawColis_=new ShareAry<RawColiSphere>(elems_.Count(i=>i.coli!=null));
		rawNodes_=new ShareAry<RawNode>(elems_.Count(i=>i.node!=null));

		// coliCnt and nodeCnt advance only for elements that have the component, which packs the
		// sphere and node arrays densely.
		for (int coliCnt=0,nodeCnt=0,idx=0;idx<elems_.Length;++idx){
			var e=elems_[idx];

			rawBones_[idx]=default(RawBone);
			var rBone=e.rawBone=(RawBone*)rawBones_.Ptr+idx;

			if (e.coli!=null){
				{
					rawColis_[coliCnt]=default(RawColiSphere);
					var rColi=(RawColiSphere*)rawColis_.Ptr+coliCnt++;
					rBone->Coli=rColi;

					rColi->r=e.coli.R;
				}
			}

			if (e.node!=null){
				rawNodes_[nodeCnt]=default(RawNode);
				var rNode=(RawNode*)rawNodes_.Ptr+nodeCnt++;
				rBone->Node=rNode;

				rNode->Bone=e.rawBone;
			}
		}

		for (int idx=0;idx<elems_.Length;++idx){
			var e=elems_[idx];

			// The element whose parent is outside the set becomes the root.
			var pe=tryGetElem(e.trans.parent);
			if (pe==null){
				rootElem_=e;
			}else{
				e.rawBone->Parent=pe.rawBone;
				Func<Transform,Transform> getPrvCld=(t)=>{
					var idx2=t.GetSiblingIndex();
					if (idx2==0){
						return null;
					}
					return t.parent.GetChild(idx2-1);
				};

				// Walks earlier siblings and links the nearest one that is in the set. For
				// children X (not an element), Y and Z, Y becomes the parent's Child and Z.PrevBro
				// is Y.
				for(var p=getPrvCld(e.trans);p!=null;p=getPrvCld(p)){
					var pbe=tryGetElem(p);
					if (pbe==null){
						continue;
					}

					e.rawBone->PrevBro=pbe.rawBone;
					pbe.rawBone->NextBro=e.rawBone;
					break;
				}

				if (e.rawBone->PrevBro==null){
					pe.rawBone->Child=e.rawBone;
				}
			}
		}

		for (int idx=0;idx<elems_.Length;++idx){
			var e=elems_[idx];
			var rBone=e.rawBone;

			var rNode=rBone->Node;
			if (rNode==null){
				continue;
			}

			if (rBone->Parent!=null && rBone->Parent->Node!=null){
				rNode->Top=rBone->Parent->Node;
				rBone->Parent->Node->Btm=rNode;
			}
			// LeftNode must be a transform in the set that has a Node, or the pointer reads fail.
			if (e.node.LeftNode!=null){
				var le=tryGetElem(e.node.LeftNode.transform);
				var l=le.rawBone->Node;
				rNode->Left=l;
				l->Right=rNode;
			}
		}

		{
			// refreshBone(true) seeds every bone's pose before the plugin sees the body. isReady_
			// is set last, so update and reset keep returning early until then.
			var rBody=(RawBody*)rawBody_.Ptr;

			rBody->RootBone=rootElem_.rawBone;
			rBody->Nodes=(RawNode*)rawNodes_.Ptr;
			rBody->nodeNum=rawNodes_.length;
			rBody->forceResetLength=forceResetLength_;
			rBody->maxDeltaT=maxDeltaT_;
			rBody->maxItrNum=maxItrNum_;

			refreshBone(true);

			Almetix.AppPlugin.physBoneBodySetup((IntPtr)rawBody_.Ptr);
			isReady_=true;
		}
	}

	/// <summary>
	/// Update the specified dt.
	/// </summary>
	/// <param name="dt">Dt.</param>
	public unsafe void update(float dt){
		if (!isReady_){
			return;
		}

		refreshBone(false);

		// pause
		if(Pause){dt=0;}

		Almetix.AppPlugin.physBoneBodyUpdate((IntPtr)rawBody_.Ptr,dt,k,g.x,g.y,g.z);

		fallbackPhys2Bone();
	}

	[ContextMenu("reset phys")]
	/// <summary>
	/// reset
	/// </summary>
	public unsafe void reset()
	{
		if(!isReady_)
		{
			return;
		}

		refreshBone(false);

		Almetix.AppPlugin.physBoneBodyInit((IntPtr)rawBody_.Ptr);

		fallbackPhys2Bone();
	}

	/// <summary>
	/// With flashNodes false, node bones keep their simulated rotation, and only nodes without a
	/// Top node take their position from the transform. Node parameters are pushed on every call.
	/// </summary>
	private unsafe void refreshBone(bool flashNodes){
		foreach (var i in elems_){
			if (i.node==null || flashNodes){
				i.rawBone->posL=i.trans.localPosition;
				i.rawBone->rotL=i.trans.localRotation;
			}else{
				var rNode=i.rawBone->Node;
				if (rNode->Top==null){
					i.rawBone->posL=i.trans.localPosition;
				}
			}

			if (i.node!=null){
				var rNode=i.rawBone->Node;
				rNode->physRate=i.node.physRate;
				rNode->vHL=i.node.vHL;
				rNode->gRate=i.node.gRate;
			}
		}
	}

	/// <summary>
	/// Only node bones are written back, and only their rotation.
	/// </summary>
	private unsafe void fallbackPhys2Bone(){
		foreach (var i in elems_){
			if (i.node != null){
				i.trans.localRotation=i.rawBone->rotL;
			}
		}
	}

	private void Awake(){
	}

	private void LateUpdate(){
		// Uses a fixed step from the target frame rate rather than the measured frame time. For
		// example, 30 gives about 0.0333.
		float deltaTime = 1f / Configs.TargetFrameRate;
		update(deltaTime);
	}

	/// <summary>
	/// The null checks cover a body whose setup never ran.
	/// </summary>
	private void OnDestroy(){
		if (rawBody_!=null){
			rawBody_.Dispose();
		}
		if (rawBones_!=null){
			rawBones_.Dispose();
		}
		if (rawColis_!=null){
			rawColis_.Dispose();
		}
		if (rawNodes_!=null){
			rawNodes_.Dispose();
		}
		rawBody_=null;
		rawBones_=null;
		rawColis_=null;
		rawNodes_=null;
	}
}
}
