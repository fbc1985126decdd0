using System.Collections.Generic;
using UserData;
using WebApi.Decoder;

public sealed partial class UserStatus
{
	/// <summary>
	/// A stage's end: the user's state after it (profile, capacities, units, actresses), then what it gave
	/// (inventory) and the resources.
	/// </summary>
	public void updateUserParams(CommonProfileType profile, CommonResourceType rsc, CommonMaxResourceType maxRsc, CommonCapacitiesType capacities, IList<CommonUnitV2Type> units, IList<CommonActressType> actresses, CommonInventoryType inventory)
	{
		if (profile != null)
		{
			userData.updateParams(profile);
		}
		if (capacities != null)
		{
			MaxTotalArmamentAmount = capacities.Armament + capacities.ArmamentExtension;
			MaxTotalCubeAmount = capacities.Cube;
		}
		foreach (var a in actresses ?? new CommonActressType[0])
		{
			var actress = new Actress(a);
			actressList[actress.Id] = actress;
		}
		updateUserParams(inventory, rsc, maxRsc);
		// The units' state after the stage comes last, over any the inventory gave.
		foreach (var u in units ?? new CommonUnitV2Type[0])
		{
			var chara = new Chara(u);
			characterList[chara.Id] = chara;
		}
	}
}
