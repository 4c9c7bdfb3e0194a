/// <summary>
/// Static values shared across scenes: player details, score, next level from 1, sound switch, and
/// a leaderboard address taken from LEADERBOARD_URL when set.
/// </summary>
public static class DataManager
{
	public static string name = "";
	public static string email = "";
	public static int score;
	public static int nextLevel = 1;
	public static bool isSoundOn = true;
	public static string leaderboardUrl = System.Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "https://203.0.113.10/leaderboard.php";
}
