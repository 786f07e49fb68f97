/*
 * Shows a floating "+X" label for player healing. Setting the static renderMe starts one display:
 * Update clears the flag, moves the label back to a fixed local start point, enables its font and
 * schedules setFontOff one second later. While aniStart is set, the label rises 0.2 local units
 * per second.
 */
using UnityEngine;

public class hpPlus : MonoBehaviour//玩家回血显示为+X，物体genericGameObject8_hpPlus
{
	
    public static bool renderMe = false;
	public bool aniStart = false;
	
    
	void Start () 
	{		
	}
    
	void Update () 
	{
		if (renderMe)
		{
			
			renderMe = false;			
			aniStart = true;	
			gameObject.transform.localPosition = new Vector3(-0.9702432f,-0.1233893f,2.455901f);	
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).enabled = true;
			// A second trigger within that second restarts the rise from the start point. The
			// earlier Invoke still hides the label on its own schedule.
			Invoke ("setFontOff",1);			
		}
		
		if (aniStart)
		{
			Vector3 fontPos = gameObject.transform.localPosition;
			fontPos.y += 0.2f * Time.deltaTime;
			gameObject.transform.localPosition = fontPos;
		}
	}
	
	void setFontOff()		
	{
		(GetComponent(typeof(exSpriteFont)) as exSpriteFont).enabled = false;
		aniStart = false;
	}
}
