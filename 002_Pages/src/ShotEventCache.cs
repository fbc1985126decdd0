/*
 * Memoizes shot events per shot id and command id, loading each pair from ShoteventTableAccessor
 * on first request and serving the same list afterwards. The two list methods scan everything
 * cached so far to gather distinct effect ids, for bullets and for effects separately.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class ShotEventCache {
	public Dictionary< string, Dictionary<int,List<ShotEvents.ShotEvent>> > cache = new Dictionary<string, Dictionary<int,List<ShotEvents.ShotEvent>>>();

	public int findMaxCommandIndex( string shotId ) {
		var acc = ShoteventTableAccessor.Instance;
		return acc.findMaxCommandIndex( shotId );
	}

	public bool hasCommand( string shotId, int commandId ) {
		var acc = ShoteventTableAccessor.Instance;
		return acc.hasCommand( shotId, commandId );
	}

	/// <summary>
	/// Both miss paths store the freshly read list before returning it, so later calls with the
	/// same ids get the identical list instance, and changes a caller makes to it persist in the
	/// cache.
	/// </summary>
	public List<ShotEvents.ShotEvent> getShotEventList( string shotId, int commandId ) {
		Dictionary<int,List<ShotEvents.ShotEvent>> eventList;
		List<ShotEvents.ShotEvent> events;
		if (cache.TryGetValue( shotId, out eventList )) {
			if (eventList.TryGetValue( commandId, out events )) {
				return events;
			}

			var acc = ShoteventTableAccessor.Instance;
			events = acc.getEvents( shotId, commandId );
			eventList.Add( commandId, events );
			return events;
		}

		var ac = ShoteventTableAccessor.Instance;
		eventList = new Dictionary<int, List<ShotEvents.ShotEvent>>();
		eventList.Add( commandId, ac.getEvents( shotId, commandId ) );
		cache.Add( shotId, eventList );
		return cache[shotId][commandId];
	}

	/// <summary>
	/// Covers only commands already fetched through getShotEventList; ids keep first-seen order and
	/// each appears once.
	/// </summary>
	public List<string> getCacheBulletList() {
		List<string> registerdKeyList = new List<string>();
		foreach (var eventList in cache.Values) {
			foreach (var list in eventList.Values) {
				for (int index = 0; index < list.Count; ++index) {
					var shotEvent = list[index];
					if (ShotDefine.EventType.Bullet != shotEvent.eventType ||
						string.IsNullOrEmpty( shotEvent.effectId ) ) {
						continue;
					}

					if (false == registerdKeyList.Contains( shotEvent.effectId )) {
						registerdKeyList.Add( shotEvent.effectId );
					}
				}
			}
		}
		return registerdKeyList;
	}

	public List<string> getCacheEffectList() {
		List<string> registerdKeyList = new List<string>();
		foreach (var eventList in cache.Values) {
			foreach (var list in eventList.Values) {
				for (int index = 0; index < list.Count; ++index) {
					var shotEvent = list[index];
					// Effect, EffectV2 and EffectSet events all count as effects here.
					if ((ShotDefine.EventType.Effect != shotEvent.eventType && ShotDefine.EventType.EffectV2 != shotEvent.eventType && ShotDefine.EventType.EffectSet != shotEvent.eventType) ||
						string.IsNullOrEmpty( shotEvent.effectId ) ) {
						continue;
					}

					if (false == registerdKeyList.Contains( shotEvent.effectId )) {
						registerdKeyList.Add( shotEvent.effectId );
					}
				}
			}
		}
		return registerdKeyList;
	}
}
