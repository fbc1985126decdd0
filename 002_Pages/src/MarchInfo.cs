/*
 * Builds the settings for a march from a map code and a level: it derives a map id from the code,
 * then reads that level's extra enemy levels and rounds from the map table.
 */
using UniRx;
using UnityEngine;


public sealed class MarchInfo
{
	public string	mapCode;
	public uint	mapId;
	public int		level;
	public int		zakoLevel;
	public	int		zakoRound;
	public int		bossLevel;
	public int		bossRound;

	//=================================================
	public MarchInfo(
		string	mapCode,
		int		level
		)
	{
		this.mapCode	= mapCode;
		// The id derived from mapCode is the key for every table lookup below.
		this.mapId		= PMath.CRC32.compute( mapCode, uint.MaxValue);
		this.level		= level;

		March_MapTableAccessor	mapTbAcc	= Singleton<March_MapTableAccessor>.Instance;
		if( mapTbAcc.containsKeyHash( mapId ))
		{
			uint[]	addZakoLevels	= mapTbAcc.getAddZakoLvs( mapId).toArray();
			uint[]	addZakoRounds	= mapTbAcc.getAddZakoRounds( mapId).toArray();
			uint[]	addBossLevels	= mapTbAcc.getAddBossLvs( mapId).toArray();
			uint[]	addBossRounds	= mapTbAcc.getAddBossRounds( mapId).toArray();

			// The level is used directly as the index into all four arrays, so it must be below
			// each array's length.
			this.zakoLevel	= (int)addZakoLevels[ level];
			this.zakoRound	= (int)addZakoRounds[ level];
			this.bossLevel	= (int)addBossLevels[ level];
			this.bossRound	= (int)addBossRounds[ level];
		}
		else
		{
			// A map missing from the table gets zero for all four values.
			this.zakoLevel	= 
			this.zakoRound	= 
			this.bossLevel	= 
			this.bossRound	= 0;
		}
	}
}
