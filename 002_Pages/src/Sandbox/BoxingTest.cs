/*
 * Profiles boxing costs each frame using three named samples. The first fills a union-like struct
 * without boxing, the second assigns an int to its object field, and the third yields the struct
 * through a reused class wrapper from an iterator. Update drains the iterator within the same
 * frame, so every sample begun is also ended.
 */
using UnityEngine.Profiling;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sandbox
{
	public partial class BoxingTest : UnityEngine.MonoBehaviour
	{
		private const string DUMMY_STR = "aaa";

		private ReturnValue tmpVal_ = new ReturnValue();


		private void noBoxing()
		{
			Profiler.BeginSample("NoBoxing");

			for(int i = 0; i < 10000; ++i)
			{
				var t = new Value();
				t.I32 = i;
				t.F32 = i;
				t.Ptr = this;
				t.Str = DUMMY_STR;
				var tmp = t.Str;
			}

			Profiler.EndSample();
		}

		private void boxingInt()
		{
			Profiler.BeginSample("BoxingInt");

			for(int i = 0; i < 10000; ++i)
			{
				var t = new Value();
				t.I32 = i;
				t.F32 = i;
				t.Ptr = this;
				// Assigning the int to the object property boxes it, one heap allocation per
				// iteration, which is what this sample measures against noBoxing.
				t.Ptr = i;
			}

			Profiler.EndSample();
		}

		private IEnumerator<ReturnValue> boxingEnum()
		{
			Profiler.BeginSample("ReturnBoxingInt");

			for(int i = 0; i < 100; ++i)
			{
				var v = new Value();
				v.I32 = i;
				v.F32 = i;
				v.Ptr = this;
				tmpVal_.Value = v;
				// The sample is ended before each yield and begun again after resuming, so the
				// caller's time between MoveNext calls is not counted.
				Profiler.EndSample();

				yield return tmpVal_;

				Profiler.BeginSample("ReturnBoxingInt");
			}

			Profiler.EndSample();
		}


		private void Start()
		{
		}

		private void Update()
		{
			noBoxing();
			boxingInt();
			var enu = boxingEnum();
			while(enu.MoveNext()) { }
		}
	}

	public partial class BoxingTest
	{
		public class ReturnValue
		{
			public Value Value { get; set; }
		}

		//----------------------------------------
		// 共用体のテスト
		//----------------------------------------
		[StructLayout(LayoutKind.Explicit)]
		public struct Value
		{
			/// <summary>
			/// The four numeric fields share the same bytes from offset 0, so writing one
			/// overwrites the others, and type_ at offset 8 records which setter ran last. For
			/// example, setting I32 = 5 and then F32 = 5 leaves type_ at 3, and I32 now reads the
			/// float's bits.
			/// </summary>
			[FieldOffset(0)] private int i32_;
			[FieldOffset(0)] private long i64_;
			[FieldOffset(0)] private float f32_;
			[FieldOffset(0)] private double f64_;
			/// <summary>
			/// The reference field has its own pointer-aligned offset, so it never overlaps the
			/// value fields or the tag.
			/// </summary>
			[FieldOffset(16)] private object ptr_;
			[FieldOffset(8)] private int type_;


			public int I32
			{
				get { return i32_; }
				set
				{
					i32_ = value;
					type_ = 1;
				}
			}

			public long I64
			{
				get { return i64_; }
				set
				{
					i64_ = value;
					type_ = 2;
				}
			}

			public float F32
			{
				get { return f32_; }
				set
				{
					f32_ = value;
					type_ = 3;
				}
			}

			public double F64
			{
				get { return f64_; }
				set
				{
					f64_ = value;
					type_ = 4;
				}
			}

			public string Str
			{
				// A default Value has a null ptr_, so this getter throws NullReferenceException;
				// for a non-string object it returns that object's ToString.
				get { return ptr_.ToString(); }
				set
				{
					ptr_ = value;
					type_ = 5;
				}
			}

			public object Ptr
			{
				get { return ptr_; }
				set
				{
					ptr_ = value;
					type_ = 0;
				}
			}

			public System.Type Type
			{
				get
				{
					switch(type_)
					{
					case 0: return typeof(object);
					case 1: return typeof(int);
					case 2: return typeof(long);
					case 3: return typeof(float);
					case 4: return typeof(double);
					case 5: return typeof(string);
					default: return typeof(System.Nullable);
					}
				}
			}
		}
	}
}
