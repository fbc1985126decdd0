/// <summary>
/// Logic section branch types: Normal (0) or Multi (1).
/// </summary>
public enum LogicSectionBranchType
{
	Normal,
	Multi
}
