/// <summary>
/// A table whose entries open at a start time (read with Common.TimeG.StartChecker.isStart).
/// </summary>
public interface IsOpenAccessor
{
	string getStartAt(uint keyHash);
}
