/*
 * Holds the room id and member id that Sync copies from a join or leave notification. ToString
 * prints both, showing "(null)" for a missing value.
 */
using System.Text;
using System.Reflection;

namespace Care.Protocol
{
	public class PushData
	{
		public string RoomId { get; set; }
		public string Uid { get; set; }


		public PushData ()
		{
		}

		public override string ToString ()
		{
			var props = this.GetType ().GetProperties ();
			var sb = new StringBuilder ();
			foreach (var p in props) {
				var propValue = (p.GetValue(this, null) ?? "(null)");
				sb.AppendLine (p.Name + ": " + propValue.ToString ());
			}
			return sb.ToString ();
		}

	}
}
