/*
 * Keeps the one shared player state, reached through Instance, and applies a user/get_property
 * result to it section by section.
 */
using UserData;
using WebApi.Decoder.Api.User;

/// <summary>
/// プレイヤーの状態（user/get_property で受け取るもの）.
/// </summary>
public sealed partial class UserStatus
{
	public static UserStatus Instance
	{
		get { return Singleton<UserStatus>.Instance; }
	}

	public TutorialData tutorialData = new TutorialData();

	public Resource resource = new Resource();

	/// <summary>
	/// user/get_property の結果を反映する（含まれる項目だけ）.
	/// </summary>
	public void updateUserParams(GetProperty.ResultType result)
	{
		if (result.TutorialProgress != null)
		{
			tutorialData.reset(result.TutorialProgress);
		}
		// Resource and its maximum are passed on without a null check, unlike the tutorial
		// progress; then user data is applied before home data.
		resource.update(result.Resource, result.MaxResource);
		updateUserData(result);
		updateHomeData(result);
	}
}
