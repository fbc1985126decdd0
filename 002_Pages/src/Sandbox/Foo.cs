namespace Sandbox
{
	//テスト
	public class Foo
	{
	}
}
