/*
 * Enemy AI that keeps its turret aimed at the player, moves by a small random state machine and
 * fires three-shot bursts. Whenever canChangeState is true, Update draws a state from 1 to 4 and a
 * duration. The chosen state method runs every frame and sets canChangeState again once that
 * duration has passed. The turret is a separate object, and LateUpdate pins it above the hull
 * after all of the frame's movement.
 */
using UnityEngine;

public class enemyTank : MonoBehaviour//敌人，添加对象为genericGameObject1_Tank_1_Enemies_of_2
{
	
    public GameObject playerTank;//玩家对象
	public GameObject enemyTankUp;//敌人上半部分坦克对象
    /// <summary>
    /// Updated only while the object searched for in Update exists. Otherwise the last value keeps
    /// steering both movement and bullets.
    /// </summary>
    public Vector3 playerTankDir;//敌人Tank与玩家角色方向向量
    
    
    /// <summary>
    /// State 1 waits, 2 drives at the player, 3 turns while creeping forward, and 4 reverses.
    /// </summary>
    public int tankState;//敌人行为状态
    /// <summary>
    /// While true, the next Update picks a new state. Each state method sets it back to true when
    /// its time is up.
    /// </summary>
    public bool canChangeState;//是否切换状态
    public float rateTime;//各状态长度
    public float startChangeTime;//起始时间
                   
    public bool canSetRateTime;//是否更新随机时间长度  
    public float rotateSpeed;//旋转速度
    
	public int enemyTankHp;
    
    
    
    public GameObject bullet;//敌人子弹对象
	public float fireRate;//炮台射击速度
	/// <summary>
	/// Shots fired in the current burst; reset to 0 after the third.
	/// </summary>
	public int fireCishu;//炮台射击次数
	public float fireTime;//炮台射击时间
	
	public AudioClip soundFire;//开火声音
	public GameObject firePovit;//开火效果

	
		
	void Start () 
	{		
		canChangeState = true;		
		playerTank = GameObject.FindWithTag("playerTankDown");
		enemyTankHp = 2;
		
		
	}

  
	void Update () 
	{
		// The turret first looks straight at the player, then its pitch and roll are zeroed so
		// that it only yaws, whatever the height difference.
		if(GameObject.Find("genericGameObject1_Tank_1_Low"))//朝玩家坦克方向旋转
		{
			playerTankDir = playerTank.transform.position - transform.position;
			enemyTankUp.transform.forward = playerTankDir;
			Vector3 upAngles = enemyTankUp.transform.eulerAngles;
			upAngles.x = 0;
			enemyTankUp.transform.eulerAngles = upAngles;
			upAngles = enemyTankUp.transform.eulerAngles;
			upAngles.z = 0;
			enemyTankUp.transform.eulerAngles = upAngles;
		}
        
        
		 
		 
/*************************随机生成状态与随机状态时间***********************/
 	    if(canChangeState)
		{
		    // Integer Random.Range excludes its maximum, so states run 1 to 4. Durations are 1.0
		    // to 2.5 seconds, or 7.0 to 8.5 seconds for a turn.
		    tankState = Random.Range(1,5);
		    rateTime = Random.Range(1.0f,2.5f);
		    canChangeState = !canChangeState;
		    // Every state method measures its duration from this time.
		    startChangeTime = Time.time;
			if(tankState == 3)//如果随机状态生成为旋转,则旋转状态时间延长,且为随机方向
                rateTime += 6;
		}
		
		
		
		if(tankState == 1)
            stopTank();
		
		if(tankState == 2)
            goToPlayer();
		
		if(tankState == 3)
		{
		    // Gives 1 or 2, which chooses a negative or positive speed band; drawn in the frame the
		    // turn is picked, so the whole turn keeps one speed and direction.
		    int directionRandom = startChangeTime == Time.time ? Random.Range(1,3) : 0;
		    if(directionRandom == 1)
                rotateSpeed = Random.Range(-45.0f,-25.0f);
		    if(directionRandom == 2)
                rotateSpeed = Random.Range(45.0f,25.0f);
		    tankTurn();
		}
		
		
		if(tankState == 4)
            tankGoBack();
/************************************************************/
		
		
		
		
		if(Time.time > fireTime + fireRate)//发射子弹
		{
		    // Shots within a burst are 0.1 s apart. After the third shot fireRate becomes 5, so
		    // the next burst starts about 5 s later. fireTime starts at 0, so the very first shot
		    // waits for the inspector fireRate.
		    fireRate = 0.1f;
		    fireTime = Time.time;
		    fireCishu++;
			
			firePovit.animation.Stop();
			firePovit.animation.Play();
			AudioSource.PlayClipAtPoint (soundFire, transform.position,1);
            // The bullet starts 3 units in front of the turret and is rotated to face along
            // playerTankDir.
            Instantiate(this.bullet , enemyTankUp.transform.position +enemyTankUp.transform.TransformDirection(new Vector3(0,0,3)),Quaternion.LookRotation(playerTankDir));
            // On the third shot, the muzzle animation and sound are replayed before the cooldown
            // is set.
            if(fireCishu >= 3) //每3次射击冷却时间
		    {
				firePovit.animation.Stop();
				firePovit.animation.Play();
				AudioSource.PlayClipAtPoint (soundFire, transform.position,1);
		        fireRate = 5;
		        fireCishu = 0;
		    }
		   
		}
		   
		
	}
	
	
	void stopTank()
	{
	    if(Time.time > startChangeTime + rateTime)
            canChangeState = !canChangeState;
	}
	
    /// <summary>
    /// Moves toward the player at 5 units per second. The facing uses the direction with y dropped,
    /// so the hull never tilts.
    /// </summary>
    void goToPlayer()
	{
	    if(Time.time > startChangeTime + rateTime)
	        canChangeState = !canChangeState;
	    else
	    {
	        transform.forward = new Vector3(playerTankDir.x,0,playerTankDir.z);
	        transform.Translate(5*transform.forward*Time.deltaTime,Space.World);
	    }
	}
	
	/// <summary>
	/// Yaws at rotateSpeed degrees per second while moving forward at 3 units per second, so the
	/// tank traces an arc.
	/// </summary>
	void tankTurn()
	{
	     if(Time.time > startChangeTime + rateTime)
	        canChangeState = !canChangeState;
	     else
	     {
	         transform.Rotate(0,rotateSpeed * Time.deltaTime,0);
	         transform.Translate(3*transform.forward*Time.deltaTime,Space.World);
	     }
	}
	
	/// <summary>
	/// Backs along its current facing at 3 units per second without turning.
	/// </summary>
	void tankGoBack()
	{
	     if(Time.time > startChangeTime + rateTime)
	        canChangeState = !canChangeState;
	     else
	       transform.Translate(-3*transform.forward*Time.deltaTime,Space.World);
	}
	
	void LateUpdate () 
	{
		 // Runs after all Update movement, so the turret sits exactly 0.75 above the hull in the
		 // rendered frame.
		 enemyTankUp.transform.position = 
		 transform.position +new Vector3(0,0.75f,0);//设置封面方位
	}
}
