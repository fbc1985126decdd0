/*
 * Each frame walks the same ten values, 0 to 9, stored three ways: an array, a List and a
 * Dictionary. The int pass sums them and the string pass counts entries equal to "1". Start must
 * run before the first Update, because it builds the List and Dictionary copies from the arrays.
 * Until it does, those fields are null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


    public class ForEachTest : MonoBehaviour {
        private int[] ary_ = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private List<int> list_;
        private Dictionary<int, int> dic_;

        private string[] aryStr_ = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        private List<string> listStr_;
        private Dictionary<string, string> dicStr_;

        private void Start() {
            // ToList copies the array, so later changes to ary_ would not reach list_.
            list_ = ary_.ToList();
            // Each value is its own key. ToDictionary would throw on a repeated value, so the
            // array must stay free of duplicates.
            dic_ = ary_.ToDictionary(i => i, i => i);

            listStr_ = aryStr_.ToList();
            dicStr_ = aryStr_.ToDictionary(i => i, i => i);
        }
        /// <summary>
        /// With the ten values 0..9 this returns 45. forList and forDic return the same sum from
        /// the same data.
        /// </summary>
        private int forAry() {
            int ret = 0;
            foreach (var i in ary_) {
                ret += i;
            }
            return ret;
        }
        private int forList() {
            int ret = 0;
            foreach (var i in list_) {
                ret += i;
            }
            return ret;
        }
        /// <summary>
        /// Dictionary enumeration yields KeyValuePair entries, so the value is read through .Value.
        /// </summary>
        private int forDic() {
            int ret = 0;
            foreach (var i in dic_) {
                ret += i.Value;
            }
            return ret;
        }

        /// <summary>
        /// Only one entry matches "1", so this returns 1, as do the List and Dictionary versions.
        /// </summary>
        private int forStrAry() {
            int ret = 0;
            foreach (var i in aryStr_) {
                if (i == "1") {
                    ++ret;
                }
            }
            return ret;
        }
        private int forStrList() {
            int ret = 0;
            foreach (var i in listStr_) {
                if (i == "1") {
                    ++ret;
                }
            }
            return ret;
        }
        private int forStrDic() {
            int ret = 0;
            foreach (var i in dicStr_) {
                if (i.Value == "1") {
                    ++ret;
                }
            }
            return ret;
        }

        private void Update() {
            int acc = forAry() + forList() + forDic();
            int accStr = forStrAry() + forStrList() + forStrDic();
        }
    }
