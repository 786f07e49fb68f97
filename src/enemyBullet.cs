/*
 * Enemy shell that flies along its own forward axis at 40 units per second and destroys itself
 * after 8 seconds if it hits nothing. When it enters a trigger tagged playerTankDown, it spawns a
 * hit effect at that object and then either spawns a destroy effect or takes 3 from the player's
 * playerTankHp. It also disappears when it touches an untagged collider.
 */
using UnityEngine;

public class enemyBullet : MonoBehaviour//敌人子弹，添加对象为genericGameObject1_Bullet_1_Weapon_25_Shoot，用于发射对玩家有伤害敌人的子弹
{
	public GameObject beHit;//子弹击中Tank特效
	public GameObject beDestroy;//子弹击毁Tank特效
	
	void Start () 
	{		
		Destroy(this.gameObject,8);
	}
    
	void Update () 
	{
		transform.Translate(40 * Vector3.forward * Time.deltaTime);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.collider.tag == "playerTankDown")//如果子弹击中玩家坦克
		{
            print ("hit player");
            Instantiate (beHit , new Vector3(other.transform.position.x, other.transform.position.y + 0.38f,other.transform.position.z),other.transform.rotation);
			
			// HP is reduced only while it is 1 or more. With 2 left, one hit leaves -1, and the
			// next hit shows the destroy effect instead; hpDisplayScript ends the run once it
			// reads a value below 1.
			if((other.GetComponent(typeof(playerTank)) as playerTank).playerTankHp < 1 )//玩家坦克被击毁
            	Instantiate (beDestroy , new Vector3(other.transform.position.x, other.transform.position.y + 0.38f,other.transform.position.z),other.transform.rotation);
			
			else
				(other.GetComponent(typeof(playerTank)) as playerTank).playerTankHp -= 3;
            
			Destroy(this.gameObject);
		}
		
		if (other.collider.tag == "Untagged")
			Destroy(this.gameObject);
		
	}
}
