using UnityEngine;

public class UI : MonoBehaviour//level UI, holds the level's enemy total
{
	/// <summary>
	/// The example sets it to 3, one per hull.
	/// </summary>
	public int allEnemy;//enemies in this level
}
