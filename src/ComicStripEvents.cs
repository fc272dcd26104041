/// <summary>
/// Holds string keys for comic strip sets (Set_) and events (Evt_). The death sequence spawns
/// strips with the literal values "Global", "HideScreen" and "OnShootoutLose", which match
/// Set_Global, Evt_OnHideScreen and Evt_OnShootoutLose.
/// </summary>
public class ComicStripEvents
{
	public const string Set_Global					= "Global";
	public const string Set_Shootout				= "Shootout";
	public const string Set_SuggestUpgrade			= "Tutorial_Fail";

	public const string Evt_OnShootoutEnter			= "OnShootoutEnter";
	public const string Evt_OnShootoutWin			= "OnShootoutWin";
	public const string Evt_OnShootoutLose			= "OnShootoutLose";

	public const string Evt_OnEnemyIntro			= "OnEnemyIntro";
	public const string Evt_OnEnterCritMode			= "OnEnterCritMode";
	public const string Evt_OnHideScreen			= "HideScreen";
	public const string Evt_OnSuggestUpgrade		= "OnFailTutorialStart";
	public const string Evt_OnSkipIntro				= "SkipIntro";
};
