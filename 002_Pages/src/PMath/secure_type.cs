/*
 * Wraps each primitive number type and bool in a struct that stores the value in a disguised form
 * alongside a check copy, so a direct edit of the stored bits is noticed on the next read. Each
 * numeric struct XORs the value with a per-type random mask drawn once in its static constructor,
 * and keeps the bitwise complement of that masked value as hash_. The Value getter recomputes the
 * complement and throws SecurityException on a mismatch; otherwise it undoes the mask. Implicit
 * conversions in both directions let the structs stand in for their primitives, and every
 * conversion into a struct goes through the constructor and the setter.
 */
using System;
using System.Security;

namespace PMath
{
	namespace Secure
	{
		//
		//secure_t
		//

		public struct Sbyte
		{
			/// <summary>
			/// Holds the value XORed with mask_g, not the plain value.
			/// </summary>
			private sbyte value_;
			/// <summary>
			/// After each set this is the bitwise complement of value_, and the getter checks
			/// against it.
			/// </summary>
			private sbyte hash_;

			public Sbyte( sbyte value )
			{
				// Both fields are zeroed first because a struct constructor must assign every
				// field before it can call the Value setter on this.
				value_ = 0;
				hash_ = 0;
				Value = value;
			}

			static private sbyte mask_g;
			/// <summary>
			/// Seeds a Random from the current UTC tick count cast to int and draws one mask that
			/// every Sbyte in the process shares.
			/// </summary>
			static Sbyte()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (sbyte)r.Next( sbyte.MinValue, sbyte.MaxValue );
			}

			public sbyte Value
			{
				get
				{
					// A default(Sbyte) has value_ and hash_ both 0, and ~0 is -1, so reading it
					// throws. Readable values come from the constructor, the setter or the
					// implicit conversion.
					if ( hash_ != (sbyte)~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (sbyte)(value_ ^ mask_g);
				}
				set
				{
					// Worked example with a mask of 3: setting 5 stores value_ = 5 ^ 3 = 6 and
					// hash_ = ~6 = -7. The getter finds ~6 equal to -7 and returns 6 ^ 3 = 5.
					value_ = (sbyte)(value ^ mask_g);
					hash_ = (sbyte)~value_;
				}
			}
			
			/// <summary>
			/// The conversion runs the getter, so a changed value throws wherever the struct is
			/// used as an sbyte.
			/// </summary>
			public static implicit operator sbyte(Sbyte obj)
			{
				return obj.Value;
			}

			public static implicit operator Sbyte(sbyte value)
			{
				return new Sbyte( value );
			}
		}


		public struct Byte
		{
			private byte value_;
			private byte hash_;
			
			public Byte( byte value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private byte mask_g;
			static Byte()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (byte)r.Next( byte.MinValue, byte.MaxValue );
			}
			
			public byte Value
			{
				get
				{
					// The cast matters here: ~ on a byte yields an int, so ~6 is -7 while the
					// stored hash_ is the byte 249. Truncating to byte makes both sides 249.
					if ( hash_ != (byte)~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (byte)(value_ ^ mask_g);
				}
				set
				{
					value_ = (byte)(value ^ mask_g);
					hash_ = (byte)~value_;
				}
			}
			
			public static implicit operator byte(Byte obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Byte(byte value)
			{
				return new Byte( value );
			}
		}


		public struct Short
		{
			private short value_;
			private short hash_;
			
			public Short( short value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private short mask_g;
			static Short()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (short)r.Next( short.MinValue, short.MaxValue );
			}
			
			public short Value
			{
				get
				{
					if ( hash_ != (short)~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (short)(value_ ^ mask_g);
				}
				set
				{
					value_ = (short)(value ^ mask_g);
					hash_ = (short)~value_;
				}
			}
			
			public static implicit operator short(Short obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Short(short value)
			{
				return new Short( value );
			}
		}
		
		
		public struct Ushort
		{
			private ushort value_;
			private ushort hash_;
			
			public Ushort( ushort value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private ushort mask_g;
			static Ushort()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (ushort)r.Next( ushort.MinValue, ushort.MaxValue );
			}
			
			public ushort Value
			{
				get
				{
					if ( hash_ != (ushort)~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (ushort)(value_ ^ mask_g);
				}
				set
				{
					value_ = (ushort)(value ^ mask_g);
					hash_ = (ushort)~value_;
				}
			}
			
			public static implicit operator ushort(Ushort obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Ushort(ushort value)
			{
				return new Ushort( value );
			}
		}


		public struct Int
		{
			private int value_;
			private int hash_;

			public Int( int value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}

			static private int mask_g;
			static Int()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = r.Next( int.MinValue, int.MaxValue );
			}

			public int Value
			{
				get
				{
					// The int, uint, long and ulong variants compare without a cast because ~
					// already returns the field's own type.
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (int)(value_ ^ mask_g);
				}
				set
				{
					value_ = (int)(value ^ mask_g);
					hash_ = (int)~value_;
				}
			}
			
			public static implicit operator int(Int obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Int(int value)
			{
				return new Int( value );
			}
		}
		
		
		public struct Uint
		{
			private uint value_;
			private uint hash_;
			
			public Uint( uint value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private uint mask_g;
			static Uint()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (uint)r.Next( int.MinValue, int.MaxValue );
			}
			
			public uint Value
			{
				get
				{
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (uint)(value_ ^ mask_g);
				}
				set
				{
					value_ = (uint)(value ^ mask_g);
					hash_ = (uint)~value_;
				}
			}
			
			public static implicit operator uint(Uint obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Uint(uint value)
			{
				return new Uint( value );
			}
		}


		public struct Long
		{
			private long value_;
			private long hash_;
			
			public Long( long value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private long mask_g;
			static Long()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = r.Next( int.MinValue, int.MaxValue );
			}
			
			public long Value
			{
				get
				{
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (long)(value_ ^ mask_g);
				}
				set
				{
					value_ = (long)(value ^ mask_g);
					hash_ = (long)~value_;
				}
			}
			
			public static implicit operator long(Long obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Long(long value)
			{
				return new Long( value );
			}
		}
		
		
		public struct Ulong
		{
			private ulong value_;
			private ulong hash_;
			
			public Ulong( ulong value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private ulong mask_g;
			static Ulong()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (ulong)r.Next( int.MinValue, int.MaxValue );
			}
			
			public ulong Value
			{
				get
				{
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (ulong)(value_ ^ mask_g);
				}
				set
				{
					value_ = (ulong)(value ^ mask_g);
					hash_ = (ulong)~value_;
				}
			}
			
			public static implicit operator ulong(Ulong obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Ulong(ulong value)
			{
				return new Ulong( value );
			}
		}
		

		public struct Float
		{
			/// <summary>
			/// Float keeps its bits in int fields so that XOR and ~ can apply to them.
			/// </summary>
			private int value_;
			private int hash_;
			
			public Float( float value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private int mask_g;
			static Float()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = r.Next( int.MinValue, int.MaxValue );
			}
			
			public unsafe float Value
			{
				get
				{
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					// The unmasked int is reinterpreted as a float through a pointer, so the float
					// comes back with exactly the bits that were stored.
					int v = (value_ ^ mask_g);
					return *(float*)&v;
				}
				set
				{
					// The setter takes the address of its value parameter to read the float's bits
					// as an int, which needs the unsafe context declared on the property.
					value_ = *(int*)&value ^ mask_g;
					hash_ = (int)~value_;
				}
			}
			
			public static implicit operator float(Float obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Float(float value)
			{
				return new Float( value );
			}
		}


		public struct Double
		{
			/// <summary>
			/// Double applies the same scheme to the 64-bit pattern, using long fields and a long
			/// mask.
			/// </summary>
			private long value_;
			private long hash_;
			
			public Double( double value )
			{
				value_ = 0;
				hash_ = 0;
				Value = value;
			}
			
			static private long mask_g;
			static Double()
			{
				System.Random r = new System.Random( (int)System.DateTimeOffset.UtcNow.Ticks );
				mask_g = (long)r.Next( int.MinValue, int.MaxValue );
			}
			
			public unsafe double Value
			{
				get
				{
					if ( hash_ != ~value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					long v = (value_ ^ mask_g);
					return *(double*
					         )&v;
				}
				set
				{
					value_ = *(long*)&value ^ mask_g;
					hash_ = (long)~value_;
				}
			}
			
			public static implicit operator double(Double obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Double(double value)
			{
				return new Double( value );
			}
		}


		public struct Bool
		{
			/// <summary>
			/// Bool has no mask: value_ holds the inverted value and hash_ holds the plain one.
			/// </summary>
			private bool value_;
			private bool hash_;
			
			public Bool( bool value )
			{
				value_ = false;
				hash_ = false;
				Value = value;
			}
			
			public bool Value
			{
				get
				{
					// With true stored, value_ is false and hash_ is true, so hash_ equals !value_
					// and the getter returns true. A default(Bool) has both fields false and
					// throws on read.
					if ( hash_ != !value_ ) {
						throw new SecurityException( "unexpected value change detected" );
					}
					return (bool)(!value_);
				}
				set
				{
					value_ = (bool)(!value);
					hash_ = (bool)value;
				}
			}
			
			public static implicit operator bool(Bool obj)
			{
				return obj.Value;
			}
			
			public static implicit operator Bool(bool value)
			{
				// Assigning a plain bool builds a new Bool through the constructor, so the pair is
				// set consistently.
				return new Bool( value );
			}
		}
		

	}
}
