using UnityEngine;

public class levelScreenTitleScript : MonoBehaviour//level screen title
{
	/// <summary>
	/// Static, so it outlives the scene; 0 until a battle ends.
	/// </summary>
	public static int titleStatus;//how the last battle ended: 1 win, 2 loss
}
