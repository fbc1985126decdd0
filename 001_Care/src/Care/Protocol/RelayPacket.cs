/*
 * Converts a relayed message between an object and a byte array. It uses the same field layout as
 * PacketDataRes, and only the type code it writes differs. Fields are read in order: a 2-byte type
 * code, a 2-byte CallerId, Uid and RoomKey as length-prefixed UTF-8 strings, a 4-byte Type,
 * TargetUid, and a length-prefixed Data block. Numbers are byte-reversed from BitConverter's
 * order, which gives high byte first on a little-endian host. The constructor, Pack and
 * GetByteLength must keep the same order and widths, since Pack fills an array of exactly the
 * counted size.
 */
using System;
using System.Reflection;
using System.Text;


namespace Care.Protocol
{
	public class RelayPacket
	{
		//attribute:type
		public ushort _Type = 2000;//2bytes   0

		/// <summary>
		/// Scratch buffers reused across the reads; each copy overwrites them, so a value is
		/// decoded before the next field is copied.
		/// </summary>
		private byte[] _2bytes = new byte[2];
		private byte[] _4bytes = new byte[4];

		public RelayPacket(byte[] payload=null)
		{
			if (payload!=null) 
			{
				// A payload under 2 bytes gives a negative size and throws; a prefix that claims
				// more bytes than remain makes a BlockCopy throw, and extra trailing bytes are
				// ignored.
				byte[] bodydata=new byte[payload.Length-2];
				Buffer.BlockCopy(payload,2,bodydata,0,bodydata.Length);
				int offset=0;
				// CallerId has a fixed width and no length prefix, so the Uid prefix begins at
				// body offset 2.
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
				int roomKeyLength=(int)BitConverter.ToUInt16(_2bytes,0);
				byte[] RoomKeyData= new byte[roomKeyLength];
				Buffer.BlockCopy(bodydata,offset,RoomKeyData,0,roomKeyLength);

				offset+=roomKeyLength;
				this.RoomKey=Encoding.UTF8.GetString(RoomKeyData);



				// Type is read as four bytes with no prefix; the TargetUid prefix follows
				// immediately.
				Buffer.BlockCopy(bodydata, offset, _4bytes, 0, 4);
				Array.Reverse(_4bytes);
				offset+=4;
				this.Type=BitConverter.ToUInt32(_4bytes,0);


				Buffer.BlockCopy(bodydata, offset, _2bytes, 0, 2);
				Array.Reverse(_2bytes);

				offset+=2;
				int targetUidLength=(int)BitConverter.ToUInt16(_2bytes,0);
				byte[] TargetUidData= new byte[targetUidLength];
				Buffer.BlockCopy(bodydata,offset,TargetUidData,0,targetUidLength);

				offset+=targetUidLength;
				this.TargetUid=Encoding.UTF8.GetString(TargetUidData);


				Buffer.BlockCopy(bodydata, offset, _2bytes, 0, 2);
				Array.Reverse(_2bytes);

				offset+=2;
				// Data is copied raw; a zero length gives an empty, non-null array, so a parsed
				// object can be packed again unchanged.
				int DataLength=(int)BitConverter.ToUInt16(_2bytes,0);
				byte[] DataData= new byte[DataLength];
				Buffer.BlockCopy(bodydata,offset,DataData,0,DataLength);

				offset+=DataLength;
				this.Data=DataData;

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

		//attribute	: RoomKey
		//type		: string
		//length	: 2bytes+x
		public string RoomKey{ get; set;}

		//attribute	: Type
		//type		: uint
		//length	: 4bytes
		public uint Type{ get; set;}

		//attribute	: TargetUid
		//type		: string
		//length	: 2bytes+x
		public string TargetUid{ get; set;}

		//attribute	: Data
		//type		: byte[]
		//length	: 2bytes+x
		public byte[] Data{ get; set;}

		/// <summary>
		/// Uid, RoomKey, TargetUid and Data must be non-null, and each must fit within the 65535
		/// bytes a ushort prefix can state. Example: Uid "ab", RoomKey "k", TargetUid "t" and 2
		/// Data bytes give 2+2+4+3+4+3+4 = 22 bytes.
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

			byte[] RoomKeyBytes = Encoding.UTF8.GetBytes(this.RoomKey);
			byte[] RoomKeylengthBytes = BitConverter.GetBytes((ushort)RoomKeyBytes.Length);
			Array.Reverse(RoomKeylengthBytes);
			Buffer.BlockCopy(RoomKeylengthBytes,0,payload,offset,2);
			offset+=2;
			Buffer.BlockCopy(RoomKeyBytes, 0, payload, offset, RoomKeyBytes.Length);
			offset+=RoomKeyBytes.Length;

			byte[] TypeBytes = BitConverter.GetBytes(this.Type);
			Array.Reverse(TypeBytes);
			Buffer.BlockCopy(TypeBytes,0,payload,offset,4);
			offset+=4;


			byte[] TargetUidBytes = Encoding.UTF8.GetBytes(this.TargetUid);
			byte[] TargetUidlengthBytes = BitConverter.GetBytes((ushort)TargetUidBytes.Length);
			Array.Reverse(TargetUidlengthBytes);
			Buffer.BlockCopy(TargetUidlengthBytes,0,payload,offset,2);
			offset+=2;
			Buffer.BlockCopy(TargetUidBytes, 0, payload, offset, TargetUidBytes.Length);
			offset+=TargetUidBytes.Length;

			// Replaces the instance scratch array with a new 2-byte array instead of filling the
			// existing buffer.
			this._2bytes=BitConverter.GetBytes((ushort)this.Data.Length);
			Array.Reverse(this._2bytes);
			Buffer.BlockCopy(this._2bytes,0,payload,offset,2);
			offset+=2;
			Buffer.BlockCopy(this.Data, 0, payload, offset, this.Data.Length);
			offset+=this.Data.Length;

			return payload;


		}

		/// <summary>
		/// The first 4 covers the type code and CallerId together; the total must match what Pack
		/// writes, or its copies stop short or overrun the array.
		/// </summary>
		public int GetByteLength()
		{
			int length=0;
			length += 4; //type:CallerId

			length+=2+Encoding.UTF8.GetBytes(this.Uid).Length;
			length+=2+Encoding.UTF8.GetBytes(this.RoomKey).Length;


			length += 4; //type:


			length+=2+Encoding.UTF8.GetBytes(this.TargetUid).Length;
			length+=2;
			length+=this.Data.Length;

			return length;
		}

		/// <summary>
		/// Only public properties are listed, so _Type and CallerId are omitted; Data shows its
		/// array type name, and nulls print as (null).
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
