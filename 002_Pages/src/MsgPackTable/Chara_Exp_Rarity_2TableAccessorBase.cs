/*
 * Reads level-up experience rows from the rarity 2 table. getId returns a float through
 * NumericalConvert.ToSingle and getExp returns an int through ToInt32, and both return 0 when no
 * row matches the key or keyHash.
 */
using PMath;
using ParameterTable;

namespace MsgPackTable
{
	//キャラレベルアップ経験値_レア度2テーブル
	public class Chara_Exp_Rarity_2TableAccessorBase : MsgPackTableAccessorBase
	{
		//キャラレベルアップ経験値_レア度2テーブルのアクセスクラスの初期化
		public Chara_Exp_Rarity_2TableAccessorBase(string tableName, bool isResources = false)
		{
			// reset receives the name with ".json" appended, so "Chara_Exp_Rarity_2" becomes
			// "Chara_Exp_Rarity_2.json".
			reset(tableName + ".json", tableName, isResources);
		}
		//キーからIdのゲッター
		public float getId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[3208210256u]); }
		//キーからExpのゲッター
		public int getExp(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[113136155u]); }

		//キーからIdのゲッター
		public float getId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[3208210256u]); }
		//キーからExpのゲッター
		public int getExp(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[113136155u]); }
	}
} 
