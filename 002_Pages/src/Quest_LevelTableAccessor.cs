/*
 * Wraps a named quest level table. At construction it gathers each row's three stage mission
 * values into one array, and it retypes the support type column as an enum.
 */
using System.Collections.Generic;
using Container;
using Diagnostics;
using PMath;

public abstract class Quest_LevelTableAccessor : MsgPackTable.Quest_LevelTableAccessorBase
{
	Dictionary<uint, uint[]> missions_ = new Dictionary<uint, uint[]>();

	public Quest_LevelTableAccessor(string name)
		: base(name, false)
	{
		// HashKeys covers every row, so each later getStageMission call is a plain dictionary
		// read.
		foreach (var id in HashKeys)
			missions_.Add(id, new uint[] { getStageMission1(id), getStageMission2(id), getStageMission3(id) });
	}

	public uint[] getStageMission(uint id)
	{
		uint[] ret;
		if (!missions_.TryGetValue(id, out ret))
		{
			// An unknown id goes to Error.stop and then yields an empty array.
			Error.stop("invalid id:" + id);
			return Container.Statics.empAry<uint>();
		}
		return ret;
	}

	public enum SupportType
	{
		NoSupport = 0,
		ForceNPC = 1,
		Player = 2,
		PlayerAndNPC = 3,
	}
	public new SupportType getSupportType(uint id)
	{
		// A plain cast, so a stored value outside 0 to 3 becomes an unnamed enum value.
		return (SupportType)base.getSupportType(id);
	}

	public new SupportType getSupportType(string id)
	{
		return (SupportType)base.getSupportType(id);
	}
}
