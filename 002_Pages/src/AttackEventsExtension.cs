/*
 * Builds AttackEvents from the attack event table. For an attack type, it takes the motion id list
 * from AttackDefine and reads each motion's numbered table rows into AttackEvent objects. Rows are
 * looked up in order by the key attackId_motionId_n, with n running from 1 to at most 32. When the
 * attribute is nonzero and a row names an effect set, the row's effect id and SE ids are then
 * replaced from the effect set table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class AttackEventsExtension
{
    public static AttackEvents getAttackEvents(this AttackeventTableAccessor acc, AttackDefine.AttackType type, string attackId, int attribute)
    {
		var ret = new AttackEvents();
		var motionList = AttackDefine.getAttackTypeMotionIdList(type);
		for (var i = 0; i < motionList.Count; ++i) {
			var motionId = motionList [i];
			// Add throws on a duplicate key. The motion lists from getAttackTypeMotionIdList hold
			// distinct ids, and a type without a list, such as None, gives an empty eventList.
			ret.eventList.Add (motionId, acc.getMotionEvents(attackId, motionId, attribute));
		}
		return ret;
    }

    public static List<AttackEvents.AttackEvent> getMotionEvents(this AttackeventTableAccessor acc, string attackId, string motionId, int attribute = 304)
    {
        int i = 1;
		// The search stops at the first missing index. With rows _1 and _2 present and _3 missing,
		// two events are returned, and a row _4 is never read.
		var retList = new List<AttackEvents.AttackEvent>();
		// 1～32まで探し出す
		for (i = 1; i <= 32; ++i) {
			// キーが規定数検索
			var keyString = attackId + "_" + motionId + "_" + i;
			// キー発見
			if (acc.containsKey (keyString)) {
				var keyStringHash = acc.getHashFromKey (keyString);
				var newEvent = new AttackEvents.AttackEvent ();
				newEvent.hashId = keyStringHash;

				// モーションID
				newEvent.motionId = acc.getMotionId(keyStringHash);

				// タイミング
				newEvent.timing = acc.getEventTiming(keyStringHash);
				
				// 種類
				newEvent.eventType = AttackDefine.intToEventType( (int)acc.getEventType(keyStringHash) );
				
				// フィルター群
				newEvent.varFilter = acc.getVarIds(keyStringHash).ToList();

				// 好機演出かメータ
				newEvent.justAttack = acc.getJustAttack(keyStringHash);

				// エフェクトID
				newEvent.effectId = acc.getEffectId(keyStringHash);
				
				// Se群
				newEvent.seIds = new List<string>();
				foreach(string key in acc.getSeIds(keyStringHash)){
					newEvent.seIds.Add(key);
				}
				
				// スキルポイント増加流
				newEvent.skillPointRatio = acc.getSkillPointRatio(keyStringHash);

				// アタッチ設定
				newEvent.attach = (0.0f != acc.getAttach(keyStringHash)); 

				// 紐づけ先Node？
				newEvent.node = acc.getNode(keyStringHash);
				
				// 補正値
				newEvent.offset = Util.arrayToVector3(acc.getOffset(keyStringHash).toArray());
				newEvent.rotation = Util.arrayToVector3(acc.getRotation(keyStringHash).toArray());
				newEvent.scale = Util.arrayToVector3(acc.getScale(keyStringHash).toArray());

				// プールサイズ
				newEvent.poolSize = (int)acc.getPoolSize(keyStringHash);

				// タイプ別設定値
				newEvent.value = acc.getValue(keyStringHash);

				// リピートタイミング
				{
					// Repeat timings are copied only when there are some; otherwise the field
					// keeps the empty list it was created with.
					var tmp = acc.getRepeatTiming(keyStringHash);
					if(0 < tmp.Count){
						newEvent.repeatTiming = new List<float>(tmp);
					}
				}

				// fx差し替えがある場合は置換
				overrideAttackEventEffectSet(acc.getOverrideEffectSet(keyStringHash), keyString, attribute, ref newEvent);

				// リストに突っ込む
				retList.Add (newEvent);
			} else {
				break;
			}
		}
		return retList;
	}

	private static void overrideAttackEventEffectSet(string atkEffectSetId, string attackEventId, int attribute, ref AttackEvents.AttackEvent param)
	{
		if( string.IsNullOrEmpty( atkEffectSetId ))
		{
			return;
		}
		// An attribute of 0 disables the override, so the row keeps its own effect id and SE ids.
		if (0 == attribute) {
			return;
		}
		
		var table = AttackeventeffectsetTableAccessor.Instance;
		// The effect set id is used as a format string. The attribute is zero-padded to five
		// digits, so 7 becomes "00007", and this is substituted into it to build the lookup key.
		var key = string.Format (atkEffectSetId, attribute.ToString ("00000"));
		
		if (!table.containsKey (key)) {
			return;
		}
		
		var targetKeyVal = table.getHashFromKey(key);
		// Both values are replaced through Util helpers that receive the row's current values as
		// defaults.
		param.effectId = Util.getStringOrDefault( table.getEffectId(targetKeyVal), param.effectId );
		param.seIds = Util.getListOrDefault( new List<string>(table.getSeIds(targetKeyVal)), param.seIds );
	}
}
