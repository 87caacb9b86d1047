/// <summary>
/// Static flags for pause and gameplay that all scripts share; both are false until some script
/// sets them.
/// </summary>
public class GlobalData
{
	public static bool isInPause;
	public static bool isInGamePlay;
}
