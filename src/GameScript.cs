/// <summary>
/// The play scene's script; the level screen hands it the level to play.
/// </summary>
public class GameScript
{
	public static int selectedLevel;
}
