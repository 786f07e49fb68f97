/*
 * Five times a second, shows the player's HP, read from the playerTank component on Tank. When HP
 * drops below 1, it sets the title status to 2 and loads gameToMenu.
 */
using UnityEngine;

public class hpDisplayScript : MonoBehaviour//显示玩家hp，添加对象为genericGameObject8_HpDisplay_2_Logo
{
		public GameObject Tank;
    
    // Use this for initialization
    void Start ()
    {
		(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "hp:100";
		InvokeRepeating("getPlayerHp",0,0.2f);
    }

   
   	void Update ()
    {
    
    }
    
    
	void getPlayerHp()//玩家生命值文字变量变化
	{
			
			(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = "hp:"+(Tank.GetComponent (typeof(playerTank)) as playerTank).playerTankHp;
			
			// This is the same threshold at which enemyBullet shows the destroy effect.
			if ((Tank.GetComponent (typeof(playerTank)) as playerTank).playerTankHp< 1)
			{				
				levelScreenTitleScript.titleStatus = 2;
				Application.LoadLevel ("gameToMenu");
			}
	}
}
