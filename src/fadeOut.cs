/*
 * Cleans up a wreck: plays the object's animation 2 seconds after it appears and destroys the
 * object at 8 seconds.
 */
using UnityEngine;

public class fadeOut : MonoBehaviour//敌人遗骸消失，挂在genericGameObject1_Tank_1_Low上，使其在死亡8s后消失
{
	void Start ()
	{            
		Invoke ("playAni",2);
		Invoke ("DestroyMe",8);
		
	}
    
	void Update () 
	{
		
	}
	
	void DestroyMe()
	{
	    Destroy(this.gameObject);
	}
	
	void playAni()
	{
		animation.Play();	
	}
}
