internal static class Player
{
	static void Main() { }
}
