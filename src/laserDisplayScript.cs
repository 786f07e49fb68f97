/*
 * Shows the laser count stored in PlayerPrefs under "laser". The count is checked every frame, and
 * the text is rewritten only when it differs from the last value shown.
 */
using UnityEngine;

public class laserDisplayScript : MonoBehaviour//显示玩家Laser，添加对象为genericGameObject8_LaserDisplay_2_Score
{
	public int oldLaser;
	
    // Use this for initialization
    void Start ()
    {
		
		(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "laser:" + PlayerPrefs.GetInt("laser");
    }

   
   	void Update ()
    {
    	if (PlayerPrefs.GetInt("laser") != oldLaser)//显示激光变量实时变化
    	{	
					
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "laser:" + PlayerPrefs.GetInt("laser");
			oldLaser = PlayerPrefs.GetInt("laser");			
		}
    }
}
