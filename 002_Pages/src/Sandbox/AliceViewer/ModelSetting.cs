/*
 * Stores named model setups in a ScriptableObject. The named pairs live in a serialized list, and
 * DataMap is a dictionary rebuilt from that list whenever OnEnable, save or delete runs, so
 * readers can look up by name. save and delete expect OnEnable to have run first so that the list
 * exists.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Avatar;
using UnityEngine;
using static Sandbox.AliceViewer.ModelSettingManager;

namespace Sandbox.AliceViewer
{
    /// <summary>
    /// モデルのセーブデータ
    /// </summary>
    public class ModelSetting : ScriptableObject
    {
        [SerializeField] public int version;
        /// <summary>
        /// The serialized source of the data; names in it stay unique because save either replaces
        /// or skips an existing name.
        /// </summary>
        [SerializeField] private List<DataPair> dataPairList_;

        /// <summary>[key] = name, [value] = データ　の形で公開する読み込みリスト</summary>
        public Dictionary<string, DataSet> DataMap { get; private set; }

        /// <summary>
        /// データを保存する
        /// </summary>
        /// <param name="name">保存したものにつける名前</param>
        /// <param name="data">保存するデータ</param>
        /// <param name="isOverride">上書きするかどうか</param>
        public void save(string name, DataSet data, bool isOverride = false)
        {
            // An existing name without isOverride returns with no change; with isOverride the old
            // entry is removed and the new one appended, so that name moves to the end of the
            // list.
            var exsitingIndex = dataPairList_.FindIndex(i => (i.name == name));
            if (exsitingIndex >= 0)
            {
                if (isOverride) { dataPairList_.RemoveAt(exsitingIndex); }
                else { return; }
            }

            dataPairList_.Add(new DataPair(name, data));
            remakePublicDataList();
        }

        /// <summary>
        /// 名前を指定してデータを削除する
        /// </summary>
        /// <param name="name"></param>
        public void delete(string name)
        {
            var exsitingIndex = dataPairList_.FindIndex(i => (i.name == name));
            // Unknown names are ignored and DataMap is left as it was.
            if (exsitingIndex < 0) { return; }

            dataPairList_.RemoveAt(exsitingIndex);
            remakePublicDataList();
        }

        [System.Serializable]
        private struct DataPair
        {
            public string name;
            public DataSet data;

            public DataPair(string name, DataSet data)
            {
                this.name = name;
                this.data = data;
            }
        }

        [System.Serializable]
        public struct DataSet
        {
            public AliceAvatar.ModelMode modelMode;

            public string bodyId;
            public string armId;
            public string legId;

            public string shotWepId;
            public string meleeWepId;
            public string spWepId;
            public string[] accessoryIds;
        }


        /// <summary>
        /// ビヘイビアから呼ばれる
        /// </summary>
        void OnEnable()
        {
            remakePublicDataList();
        }

        /// <summary>
        /// データを公開用に作り直す
        /// </summary>
        private void remakePublicDataList()
        {
            if (dataPairList_ == null)
            {
                dataPairList_ = new List<DataPair>();
            }
            // ToDictionary throws on a duplicate or null name, so the list must keep names unique
            // and non-null.
            DataMap = dataPairList_.ToDictionary(i => i.name, i => i.data);
        }
    }
}
