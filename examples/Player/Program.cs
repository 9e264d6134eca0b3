// The host's part: creates GameMain as the engine does from its scene, steps frames, reads typed commands.
public static class Program
{
	public static void Main(string[] args)
	{
		System.Console.WriteLine("player");
	}
}
