namespace Scenario.MiniGame.Volleyball
{
    /// <summary>
    /// Points, sets and serve of a match: MaxPoint takes a set (two ahead under deuce), GameSetNum sets take the match.
    /// </summary>
    public class GameStatus
    {
        public class Score
        {
            public int point;
            public int set;
        }

        private bool useDeuce_;

        public int GameSetNum { get; private set; }
        public int MaxPoint { get; private set; }
        public Team ServeRight { get; private set; }
        public Score ScoreSelf { get; private set; }
        public Score ScoreOpponent { get; private set; }

        /// <summary>Both sides one point short of MaxPoint while the deuce rule is on.</summary>
        public bool IsDeuce
        {
            get { return useDeuce_ && MaxPoint - 1 <= ScoreSelf.point && MaxPoint - 1 <= ScoreOpponent.point; }
        }

        public GameStatus()
        {
            ScoreSelf = new Score();
            ScoreOpponent = new Score();
        }

        public void setup(int setNum, int maxPoint, bool useDeuce)
        {
            GameSetNum = setNum;
            MaxPoint = maxPoint;
            useDeuce_ = useDeuce;
            reset(true, true);
        }

        public void reset(bool isPoint, bool isSet)
        {
            if (isPoint) { ScoreSelf.point = 0; ScoreOpponent.point = 0; }
            if (isSet) { ScoreSelf.set = 0; ScoreOpponent.set = 0; }
        }

        public void setServeRight(Team team)
        {
            ServeRight = team;
        }

        public void switchServeRight()
        {
            ServeRight = (Team.Self == ServeRight) ? Team.Opponent : Team.Self;
        }

        public void addPoint(bool isSelf)
        {
            ++(isSelf ? ScoreSelf : ScoreOpponent).point;
        }

        public void addSet(bool isSelf)
        {
            ++(isSelf ? ScoreSelf : ScoreOpponent).set;
        }
    }
}
