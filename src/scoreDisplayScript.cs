/*
 * Holds the level's score in a static field and resets it to 0 on start. Twice a second it
 * refreshes the "score:" label, but only when the score has risen since the last refresh. When the
 * object is destroyed, it saves the score as bestscore if it beats the stored value and tells
 * UILevelScreen whether a new record was set.
 */
using UnityEngine;

public class scoreDisplayScript : MonoBehaviour//显示分数。添加对象为genericGameObject8_Text_1_Logo
{
	public static int score;
	public int oldScore;
    
    // Use this for initialization
    void Start ()
    {
    	score = 0;
		(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "score:" + score;
		InvokeRepeating("checkScore",0,0.5f);
    }

   
   	void Update ()
    {
    
    }
	void OnDestroy()
	{
		if(score > PlayerPrefs.GetInt("bestscore"))//记录历史最高分
		{
			UILevelScreen.newRecordOn = true;
			PlayerPrefs.SetInt ("bestscore",score);
		}
		
		else
			UILevelScreen.newRecordOn = false;
		
		print (PlayerPrefs.GetInt("bestscore"));
		
	}
	
	void checkScore()
	{
		if (score > oldScore)//根据分数变量修改文字
		{	
					
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "score:" + score;
			oldScore = score;
		}
	}
}
