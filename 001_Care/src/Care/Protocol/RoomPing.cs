/*
 * Converts a message holding a 2-byte CallerId and two UTF-8 strings, Uid and RoomId, to and from
 * a byte array. The bytes follow a 2-byte type code, and each string is written as a 2-byte length
 * and its bytes. Numbers are byte-reversed from BitConverter's order, which puts the high byte
 * first on a little-endian host. The constructor parses in field order, and Pack writes the same
 * order into an array sized by GetByteLength.
 */
using System;
using System.Reflection;
using System.Text;


namespace Care.Protocol
{
	public class RoomPing
	{
		//attribute:type
		public ushort _Type = 2007;//2bytes   0

		/// <summary>
		/// Scratch buffer reused for each length prefix and overwritten on every read.
		/// </summary>
		private byte[] _2bytes = new byte[2];

		public RoomPing(byte[] payload=null)
		{
			if (payload!=null) 
			{
				// A payload under 2 bytes gives a negative size and throws; a length past the end
				// makes a BlockCopy throw, and bytes after RoomId are ignored.
				byte[] bodydata=new byte[payload.Length-2];
				Buffer.BlockCopy(payload,2,bodydata,0,bodydata.Length);
				int offset=0;
				byte[] CallerIdBytes=new byte[2];
				Buffer.BlockCopy(bodydata,offset,CallerIdBytes,0,2);
				Array.Reverse(CallerIdBytes);
				this.CallerId=BitConverter.ToUInt16(CallerIdBytes,0);

				offset+=2;
				Buffer.BlockCopy(bodydata, offset, _2bytes, 0, 2);
				Array.Reverse(_2bytes);

				offset+=2;
				int uidLength=(int)BitConverter.ToUInt16(_2bytes,0);
				byte[] UidData= new byte[uidLength];
				Buffer.BlockCopy(bodydata,offset,UidData,0,uidLength);

				offset+=uidLength;
				this.Uid=Encoding.UTF8.GetString(UidData);


				Buffer.BlockCopy(bodydata, offset, _2bytes, 0, 2);
				Array.Reverse(_2bytes);

				offset+=2;
				int roomIdLength=(int)BitConverter.ToUInt16(_2bytes,0);
				byte[] RoomIdData= new byte[roomIdLength];
				Buffer.BlockCopy(bodydata,offset,RoomIdData,0,roomIdLength);

				offset+=roomIdLength;
				this.RoomId=Encoding.UTF8.GetString(RoomIdData);

			}
		}

		//attribute	: CallerId
		//type		: ushort
		//length	: 2bytes
		public ushort CallerId;

		//attribute	: uid
		//type		: string
		//length	: 2bytes+x
		public string Uid{ get; set;}

		//attribute	: RoomId
		//type		: string
		//length	: 2bytes+x
		public string RoomId{ get; set;}

		/// <summary>
		/// Uid and RoomId must be non-null and fit in 65535 bytes each. Example: CallerId 1, Uid
		/// "ab", RoomId "r1" give 12 bytes: 0x07 0xD7, 00 01, 00 02 'a' 'b', 00 02 'r' '1' on a
		/// little-endian host.
		/// </summary>
		public byte[] Pack()
		{
			int offset=0;
			int length=GetByteLength();
			byte[]payload = new byte[length];


			byte[] typeBytes = BitConverter.GetBytes(this._Type);
			Array.Reverse(typeBytes);
			Buffer.BlockCopy(typeBytes,0,payload,offset,2);
			offset+=2;

			byte[] CallerIdBytes = BitConverter.GetBytes(this.CallerId);
			Array.Reverse(CallerIdBytes);
			Buffer.BlockCopy(CallerIdBytes,0,payload,offset,2);
			offset+=2;


			byte[] UidBytes = Encoding.UTF8.GetBytes(this.Uid);
			byte[] UidlengthBytes = BitConverter.GetBytes((ushort)UidBytes.Length);
			Array.Reverse(UidlengthBytes);
			Buffer.BlockCopy(UidlengthBytes,0,payload,offset,2);
			offset+=2;
			Buffer.BlockCopy(UidBytes, 0, payload, offset, UidBytes.Length);
			offset+=UidBytes.Length;

			byte[] RoomIdBytes = Encoding.UTF8.GetBytes(this.RoomId);
			byte[] RoomIdlengthBytes = BitConverter.GetBytes((ushort)RoomIdBytes.Length);
			Array.Reverse(RoomIdlengthBytes);
			Buffer.BlockCopy(RoomIdlengthBytes,0,payload,offset,2);
			offset+=2;
			Buffer.BlockCopy(RoomIdBytes, 0, payload, offset, RoomIdBytes.Length);
			offset+=RoomIdBytes.Length;

			return payload;


		}

		public int GetByteLength()
		{
			int length=0;
			// The 4 counts the type code and CallerId; Pack allocates exactly this total.
			length += 4; //type:CallerId

			length+=2+Encoding.UTF8.GetBytes(this.Uid).Length;
			length+=2+Encoding.UTF8.GetBytes(this.RoomId).Length;

			return length;
		}

		/// <summary>
		/// Lists public properties only, Uid and RoomId; null values print as (null).
		/// </summary>
		public override string ToString()
		{
			PropertyInfo[] infoArr =  this.GetType().GetProperties();
			StringBuilder sb=new StringBuilder();
			foreach(PropertyInfo info in infoArr)
			{
				object value=info.GetValue(this,null)??"(null)";
				sb.AppendLine(info.Name +": " +value.ToString());
			}
			return sb.ToString();
		}
	}
}
