/// <summary>
/// Handle contract that exposes one release method and nothing else.
/// </summary>
public interface HandleBase
{
	void release();
}
