/*
 * Opens the "skillActive" table and turns a row's parameter description text into name and
 * description pairs.
 */
using System;
using System.Linq;
using Container;

public class SkillactiveTableAccessor : MsgPackTable.SkillactiveTableAccessorBase
{
	public static SkillactiveTableAccessor Instance { get { return Singleton<SkillactiveTableAccessor>.Instance; } }
	public SkillactiveTableAccessor()
		: base("skillActive", false)
	{
	}

	public ParamDescElem[] getParamDesc(UInt32 idHash)
	{
		var jsonStr = base.getParamDesc(idHash);
		// An empty or missing description returns null, not an empty array.
		if (string.IsNullOrEmpty(jsonStr))
		{
			return null;
		}
		var json = Configs.getMessageStr(jsonStr);
		var descs = (object[])MiniJSON2.Json.Deserialize(Configs.getMessageStr(jsonStr));
		// The text from Configs.getMessageStr must be a JSON array of two-string arrays, so
		// [["atk","power"]] gives one element with name "atk" and desc "power".
		return descs.Select(i => new ParamDescElem((string)((object[])i)[0], (string)((object[])i)[1])).ToArray();
	}

	public class ParamDescElem
	{
		public readonly string name;
		public readonly string desc;

		public ParamDescElem(string name, string desc)
		{
			this.name = name;
			this.desc = desc;
		}
	}
}
