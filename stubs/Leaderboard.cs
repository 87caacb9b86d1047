// Stand-in for the leaderboard's sign-in service: it prints the report and answers that nobody is signed in.
using System;

public static class Leaderboard
{
	public static bool ReportScore(int score)
	{
		Console.WriteLine("leaderboard: score " + score + " not reported, nobody is signed in");
		return false;
	}
}
