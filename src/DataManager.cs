public static class DataManager
{
	public static string name = "";
	public static string email = "";
	public static int score;
	public static int nextLevel = 1;
	public static bool isSoundOn = true;
}
