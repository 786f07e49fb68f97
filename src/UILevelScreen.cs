using UnityEngine;

public class UILevelScreen : MonoBehaviour//level screen
{
	/// <summary>
	/// Static, so it survives LoadLevel clearing the scene; tests reset it by hand.
	/// </summary>
	public static int levelNum;//level being played
	public static bool newRecordOn;//the last battle set a new best score
}
