namespace Script {
	using System.Collections.Generic;

	/// <summary>
	/// Named values of one scope; a missing name reads as null.
	/// </summary>
	public class Variables {
		private Dictionary<string, object> values_ = new Dictionary<string, object>();

		public object this[string key] {
			get {
				object value;
				values_.TryGetValue(key, out value);
				return value;
			}
			set {
				values_[key] = value;
			}
		}

		public bool isExist(string key) {
			return values_.ContainsKey(key);
		}

		public void clear() {
			values_.Clear();
		}
	}
}
