using System;

/// <summary>
/// Stand-in for the Unity player: boots the game with the given options, then reads commands from
/// standard input, one a line, echoes each and prints its result (see Session).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Session session;
		try
		{
			session = new Session(args);
		}
		catch(ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		string line;
		while(!session.Done && (line = Console.ReadLine()) != null)
		{
			if(line.Trim() == string.Empty)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			Console.Write(session.Execute(line));
		}
		return 0;
	}
}
