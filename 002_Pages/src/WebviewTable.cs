using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class WebviewTable : ScriptableTableBase {
	#region TableDataStructure
	[System.Serializable]
	private struct Data {
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType urlAndroid;
		public ScriptableTableBase.StringType urlIOS;
		public ScriptableTableBase.StringType title;
	}
	#endregion

	#region Fields
	[SerializeField]
	private Data[] data_;
	#endregion

	#region Public Methods ==============================
#region Accessor
	public override string[] Keys {
		get {
			string[] a = new string[Count];
			for(int i = 0; i < data_.Length; i++) {
				a[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return a;
		}
	}

	public override int Count {
		get { return data_.Length; }
	}
#endregion
	#endregion // Public Methods

	#region Private Methods =============================
	void OnEnable() {
		if(data_ == null || data_.Length == 0) { return; }
		keySlot_ = new Dictionary<uint, int>();
		for(int i = 0, iEnd = data_.Length; i < iEnd; i++) {
			var crc = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), 0xffffffff);
			keySlot_.Add(crc, i);
		}
		base.hideFlags = HideFlags.NotEditable;
	}

		public string getId(uint key) {
			int idx = -1;
			if(keySlot_.TryGetValue(key, out idx)) {
				ScriptableTableBase.StringType str = data_[idx].id;
				return strBuffer_.Substring(str.offset, str.len);
			}
			return null;
		}
		public string getUrlAndroid(uint key) {
			int idx = -1;
			if(keySlot_.TryGetValue(key, out idx)) {
				ScriptableTableBase.StringType str = data_[idx].urlAndroid;
				return strBuffer_.Substring(str.offset, str.len);
			}
			return null;
		}
		public string getUrlIOS(uint key) {
			int idx = -1;
			if(keySlot_.TryGetValue(key, out idx)) {
				ScriptableTableBase.StringType str = data_[idx].urlIOS;
				return strBuffer_.Substring(str.offset, str.len);
			}
			return null;
		}
		public string getTitle(uint key) {
			int idx = -1;
			if(keySlot_.TryGetValue(key, out idx)) {
				ScriptableTableBase.StringType str = data_[idx].title;
				return strBuffer_.Substring(str.offset, str.len);
			}
			return null;
		}
	#endregion // Private Methods
}
