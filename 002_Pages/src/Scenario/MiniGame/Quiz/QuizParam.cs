/*
 * Holds a game id and a quiz recipe id, fixed at construction, to pass on as an option parameter.
 */
namespace Scenario.MiniGame.Quiz
{
	/// <summary>
	/// キャスト用パラメータ
	/// </summary>
	public class QuizParam : OptionParam
	{
		public readonly string gameId;
		public readonly string quizRecipeId;

		public QuizParam(string gameId, string quizRecipeId)
		{
			this.gameId = gameId;
			this.quizRecipeId = quizRecipeId;
		}
	}
}
