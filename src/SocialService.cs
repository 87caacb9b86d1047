/// <summary>
/// Forwards a score to Leaderboard.ReportScore and ignores the bool it returns.
/// </summary>
public class SocialService
{
	public static void SetScore(int score)
	{
		Leaderboard.ReportScore(score);
	}
}
