using System;
using System.Runtime.InteropServices;
using PMath;

namespace PhysBone.Data{
/// <summary>
/// Pins a value so native code can read and write it in place. Writes through Ptr change the pinned
/// object, not a copy.
/// </summary>
class ShareVar<T> : IDisposable{
	private GCHandleEx gch;
	protected readonly T val;

	/// <summary>
	/// Initializes a new instance of the <see cref="PhysBone.Data.ShareVar`1"/> class.
	/// </summary>
	/// <param name="val">Value.</param>
	public ShareVar(T val){
		this.val=val;
		// For a struct T the boxed copy is what gets pinned, so the val field does not see changes
		// made through Ptr.
		gch=GCHandleEx.alloc(this.val,GCHandleType.Pinned);
	}

	/// <summary>
	/// Gets the GCH.
	/// </summary>
	/// <value>The GCH.</value>
	public GCHandleEx GCH{
		get{
			return gch;
		}
	}

	/// <summary>
	/// Gets the ptr.
	/// </summary>
	/// <value>The ptr.</value>
	public unsafe void* Ptr{
		get{
			return gch.addrOfPinnedObject().ToPointer();
		}
	}

	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public void Dispose(){
		// Dispose is safe to call more than once. Ptr must not be read after it.
		if (gch!=null){
			((IDisposable)gch).Dispose();
		}
		gch=null;
	}
}

/// <summary>
/// The array itself is pinned, so Ptr points at element 0 and elements sit contiguously for pointer
/// arithmetic.
/// </summary>
class ShareAry<T> : ShareVar<T[]>{
	public readonly int length;

	/// <summary>
	/// Initializes a new instance of the <see cref="PhysBone.Data.ShareAry`1"/> class.
	/// </summary>
	/// <param name="len">Length.</param>
	public ShareAry(int len):base(new T[len]){
		length=len;
	}

	/// <summary>
	/// Gets or sets the <see cref="PhysBone.Data.ShareAry`1"/> with idx.
	/// </summary>
	/// <value>The <see cref="PhysBone.Data.ShareAry`1"/>.</value>
	/// <param name="i">The zero-based index.</param>
	public T this[int i]{
		set{
			val[i]=value;
		}
	}
}

/// <summary>
/// Raw body.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Explicit)]
unsafe struct RawBody{
	[FieldOffset(48)]
	#pragma warning disable 0649 // suppress never assigned warning
	public fixed long coliLst[250];
	#pragma warning restore 0649 // suppress never assigned warning
	[FieldOffset(0)]
	private IntPtr rootBone; //RawBone*
	[FieldOffset(8)]
	private IntPtr nodes; //RawNode*
	[FieldOffset(16)]
	public int nodeNum;
	[FieldOffset(20)]
	public float forceResetLength;
	[FieldOffset(24)]
	public float maxDeltaT;
	[FieldOffset(28)]
	public int maxItrNum;
	[FieldOffset(32)]
	public int stWCTOfs;
	[FieldOffset(36)]
	public int stWCTSign;
	[FieldOffset(44)]
	public int coliNum;

	public unsafe RawBone* RootBone{
		get{
			return (RawBone*)rootBone.ToPointer();
		}
		set{
			rootBone=new IntPtr(value);
		}
	}
	public unsafe RawNode* Nodes{
		get{
			return (RawNode*)nodes.ToPointer();
		}
		set{
			nodes=new IntPtr(value);
		}
	}
}

/// <summary>
/// Raw bone.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Explicit)]
struct RawBone{
	[FieldOffset(0)]
	public Float3 posL;
	[FieldOffset(16)]
	public Float4 rotL;
	[FieldOffset(32)]
	public Float3 posW_0;
	[FieldOffset(44)]
	public Float3 posW_1;
	[FieldOffset(56)]
	public Float3 posW_2;
	[FieldOffset(68)]
	public Float3 posW_3;
	[FieldOffset(80)]
	public Float4 rotW_0;
	[FieldOffset(96)]
	public Float4 rotW_1;
	[FieldOffset(112)]
	public Float4 rotW_2;
	[FieldOffset(128)]
	public Float4 rotW_3;
	[FieldOffset(144)]
	public Float3 prnNmlW_0;
	[FieldOffset(156)]
	public Float3 prnNmlW_1;
	[FieldOffset(168)]
	public Float3 prnNmlW_2;
	[FieldOffset(180)]
	public float prnLen_0;
	[FieldOffset(184)]
	public float prnLen_1;
	[FieldOffset(188)]
	public float prnLen_2;
	[FieldOffset(192)]
	private IntPtr parent; //RawBone*
	[FieldOffset(200)]
	private IntPtr child; //RawBone*
	[FieldOffset(208)]
	private IntPtr prevBro; //RawBone*
	[FieldOffset(216)]
	private IntPtr nextBro; //RawBone*
	[FieldOffset(224)]
	private IntPtr coli; //RawColiSphere*
	[FieldOffset(232)]
	private IntPtr node; //RawNode*

	public unsafe RawBone* Parent{
		get{
			return (RawBone*)parent.ToPointer();
		}
		set{
			parent=new IntPtr(value);
		}
	}
	public unsafe RawBone* Child{
		get{
			return (RawBone*)child.ToPointer();
		}
		set{
			child=new IntPtr(value);
		}
	}
	public unsafe RawBone* PrevBro{
		get{
			return (RawBone*)prevBro.ToPointer();
		}
		set{
			prevBro=new IntPtr(value);
		}
	}
	public unsafe RawBone* NextBro{
		get{
			return (RawBone*)nextBro.ToPointer();
		}
		set{
			nextBro=new IntPtr(value);
		}
	}
	public unsafe RawColiSphere* Coli{
		get{
			return (RawColiSphere*)coli.ToPointer();
		}
		set{
			coli=new IntPtr(value);
		}
	}
	public unsafe RawNode* Node{
		get{
			return (RawNode*)node.ToPointer();
		}
		set{
			node=new IntPtr(value);
		}
	}
}
}
