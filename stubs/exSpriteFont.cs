// Stand-in for exSpriteFont, the sprite-text plug-in component: it holds the text and whether it is shown
// (enabled); nothing is drawn.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text;
}
