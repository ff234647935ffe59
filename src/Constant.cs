/// <summary>
/// PlayerPrefs keys of the game's saved state.
/// </summary>
public class Constant
{
	public const string INTRO_SCENE_PLAYED = "intro_played", SECTION_ID = "section", LEVEL_VERSION = "level_version";
	public const string BUY_SECTION_2 = "buy_section_2", BUY_SECTION_3 = "buy_section_3", BUY_SECTION_4 = "buy_section_4";
}
