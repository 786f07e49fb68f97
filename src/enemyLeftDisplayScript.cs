/*
 * Twice a second, shows how many enemies remain, computed as UI.allEnemy minus
 * scoreDisplayScript.score. The level counts as won once the score reaches that count: the title
 * status is set to 1, the saved biggestLevel may be raised, and the gameToMenu scene is loaded.
 */
using UnityEngine;

public class enemyLeftDisplayScript : MonoBehaviour//enemyLeft，挂在genericGameObject8_Text_13_Logo上，用于显示关卡剩余敌人
{
    public UI UI;    

	void Start () 
	{

		InvokeRepeating("checkEnemyNum",0,0.5f);
	}
    
	void Update ()
	{
	
		if (Input.GetKeyDown ("space"))//method，跳过难度
		{
			// Leaves the score one short of the count that checkEnemyNum tests.
			scoreDisplayScript.score = UI.allEnemy - 1;
		}
	
	}

    void checkEnemyNum()//method，检查关卡剩余怪物
	{
		(GetComponent(typeof(exSpriteFont)) as exSpriteFont).text = ( UI.allEnemy - scoreDisplayScript.score)+" enemies left";
		// Example: allEnemy 10 and score 7 shows "3 enemies left"; at score 10 this branch runs.
		if (scoreDisplayScript.score >=  UI.allEnemy) 
		{

			levelScreenTitleScript.titleStatus = 1;
			// Progress is raised only when the level just cleared is the furthest one saved.
			// Clearing an earlier level leaves biggestLevel unchanged.
			if (UILevelScreen.levelNum == PlayerPrefs.GetInt("biggestLevel")) //重置玩家进度变量
				PlayerPrefs.SetInt("biggestLevel" , PlayerPrefs.GetInt("biggestLevel") + 1 );
			Application.LoadLevel ("gameToMenu");			
		}


	}
}
