using UnityEngine;

public class playerBullet : MonoBehaviour//玩家子弹，用于发射对敌人有伤害的子弹
{
	public GameObject beHit;//子弹击中Tank特效
	public GameObject beDestroy;//子弹击毁Tank特效(带fadeOut的遗骸)
	
	void Start () 
	{		
		// Removes itself after 8 seconds if it never hits anything.
		Destroy(this.gameObject,8);
	}
    
	void Update () 
	{
		// Moves 40 units per second along its own forward axis, the turret's at spawn.
		transform.Translate(40 * Vector3.forward * Time.deltaTime);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.collider.tag == "enemyTank")//如果子弹击中敌人坦克
		{
			Instantiate (beHit , other.transform.position,other.transform.rotation);
			enemyTank enemy = other.GetComponent(typeof(enemyTank)) as enemyTank;
			enemy.enemyTankHp -= 1;
			
			if (enemy.enemyTankHp < 1)//敌人坦克被击毁
			{
				Instantiate (beDestroy , other.transform.position,other.transform.rotation);
				Destroy(enemy.enemyTankUp);
				Destroy(other.gameObject);
				scoreDisplayScript.score++;
			}
			
			Destroy(this.gameObject);
		}
		
		// Untagged colliders such as scenery also absorb the bullet.
		if (other.collider.tag == "Untagged")
			Destroy(this.gameObject);
	}
}
