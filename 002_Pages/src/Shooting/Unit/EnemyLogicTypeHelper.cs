namespace Shooting.Unit
{
	public static class EnemyLogicTypeHelper
	{
		/// <summary>
		/// The logic named by an EnemyLogicType name; an unknown name moves as Default.
		/// </summary>
		public static EnemyLogicBase create(string name)
		{
			EnemyLogicType type;
			try { type = (EnemyLogicType)System.Enum.Parse(typeof(EnemyLogicType), name); }
			catch (System.ArgumentException) { type = EnemyLogicType.Default; }

			switch (type)
			{
				case EnemyLogicType.AI001:	return new EnemyLogicAI001();
				case EnemyLogicType.AI002:	return new EnemyLogicAI002();
				default:					return new EnemyLogicBase();
			}
		}
	}
}
