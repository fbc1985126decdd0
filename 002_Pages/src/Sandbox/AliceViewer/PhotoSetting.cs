/*
 * Stores named camera presets in a Unity asset. The serialized list dataPairList_ holds the stored
 * data, and DataMap is a name-keyed dictionary rebuilt from that list when the asset is enabled
 * and after each save or delete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sandbox.AliceViewer {
	public sealed class PhotoSetting : ScriptableObject {
		[SerializeField] public int version = 0;
		[SerializeField] List<DataPair> dataPairList_ = null;

		[Serializable]
		struct DataPair {
			public string name;
			public DataSet data;

			public DataPair(string name, DataSet data) {
				this.name = name;
				this.data = data;
			}
		}

		[Serializable]
		public struct DataSet {
			public Vector3 rotEuler;
			public Vector3 localCamPos;
			public float eyeTargetDistance;
			public float camZRotEuler;
			public float fov;
		}

		public Dictionary<string, DataSet> DataMap { get; private set; }

		/// <summary>
		/// An existing name is replaced at its old index only when isOverride is set; otherwise the
		/// method returns false and changes nothing. New names are appended.
		/// </summary>
		public bool save(string name, DataSet data, bool isOverride = false) {
			var index = dataPairList_.FindIndex(i => i.name == name);
			if (index >= 0) {
				if (isOverride) {
					dataPairList_.RemoveAt(index);
					dataPairList_.Insert(index, new DataPair(name, data));
				} else {
					return false;
				}
			} else {
				dataPairList_.Add(new DataPair(name, data));
			}
			remakePublicDataList();
			return true;
		}

		public bool delete(string name) {
			var index = dataPairList_.FindIndex(i => i.name == name);
			if (index < 0) {
				return false;
			}
			dataPairList_.RemoveAt(index);
			remakePublicDataList();
			return true;
		}

		// シリアライズ後に呼ばれる
		// http://docs.unity3d.com/ja/current/ScriptReference/MonoBehaviour.OnEnable.html
		void OnEnable() {
			remakePublicDataList();
		}

		/// <summary>
		/// Builds a new dictionary each time, so a DataMap reference taken earlier does not see
		/// later saves or deletes.
		/// </summary>
		void remakePublicDataList() {
			if (dataPairList_ == null) {
				dataPairList_ = new List<DataPair>();
			}
			DataMap = dataPairList_.ToDictionary(i => i.name, i => i.data);
		}
	}
}
