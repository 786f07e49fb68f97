/*
 * Player craft driven by touch. Update first runs touchControll, which ray-casts every touch from
 * the main camera and acts on whichever collider it hits. The left screen area steers and drives,
 * the climb and descend buttons change height, the right screen area turns the turret and fires a
 * burst on release, and the laser button starts a sweep. Update then fires any queued burst and
 * spends a laser charge, and LateUpdate keeps the turret 0.5 above the hull. Start sets speed, HP,
 * laser charges, burst size and model from purchase levels saved in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class playerTank : MonoBehaviour//玩家，添加对象genericGameObject1_Tank_2_Down_3
{	
	   
	/// <summary>
	/// Set when a touch on the right screen ends. Update fires shots until fireCishuLimit is
	/// reached, then clears it.
	/// </summary>
	public bool fireBullet;//是否发射子弹
	public GameObject bullet;//子弹
	public float fireRate;	//射击速度	
	public float fireTime;//射击时间	
	public Vector3 moveDirection;//移动方向
	
	/// <summary>
	/// Drag anchor for the left screen. A value of (0,0) means no drag is in progress, so the next
	/// touch there becomes the anchor.
	/// </summary>
	public Vector2 oldTouchMovePos;//旧移动位置
	public float oldTouchMoveTime;//旧移动时间
	public Vector2 newTouchMovePos;
	public float newTouchMoveTime;
	/// <summary>
	/// Last drag offset from the anchor. It also drives the model's tilt and the levelling check
	/// after the touch loop.
	/// </summary>
	public Vector2 touchMoveVector;
	
	/// <summary>
	/// Drag anchor for the right screen, using the same rule as oldTouchMovePos: (0,0) means unset.
	/// </summary>
	public Vector2 oldTouchRotatePos;//旧旋转位置
	public Vector2 newTouchRotatePos;	
	public Vector2 touchRotateVector;
	
	public GameObject tankUp;//上半部分对象
	public GameObject leftScreen;//左部屏幕
	public GameObject rightScreen;	
	public int translateSpeed;//移动速度

	public GameObject firePovit;//开火效果
	public GameObject firePovit2;	
	public AudioClip soundFire;//开火声音
	public AudioClip soundLaser;//激光声音
	public GameObject laserDisplay;
	public int playerTankHp;
	/// <summary>
	/// Shots fired in the current burst.
	/// </summary>
	public int fireCishu;
	public int fireCishuLimit;
	/// <summary>
	/// Set by LaserFinish; Update turns it into one spent laser charge.
	/// </summary>
	public bool fireLaser;
	
	public GameObject buttonLaser;
	public Transform laserCenter1;
	public Transform laserCenter2;
	public GameObject laserLine1;
	public GameObject laserLine2;
	public Vector3 testVector3;
	
	public GameObject buttonClimb;
	public GameObject buttonDescend;
	public GameObject apacheModel;
	public GameObject fireRotation;
	public GameObject cameraRotation;
	
	public GameObject nativeApacheModel;
	public GameObject nativeHelicopterModel;
	
	/// <summary>
	/// Handles each touch of the frame in turn. A touch acts only on the collider its ray hits, so
	/// two fingers can use the left and right areas at the same time.
	/// </summary>
	void touchControll()//控制
	{		
		int i;
		// Declared outside the loop, so the levelling check after the loop sees the hit of the
		// last touch.
		RaycastHit hit = new RaycastHit();
		for (i = 0; i < Input.touchCount; i++)//触屏数
		{				
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Input.touches[i].position.x, Input.touches[i].position.y, 0.0f));
			hit = new RaycastHit ();	
			// Rays reach only 20 units from the camera.
			Physics.Raycast (ray, out hit, 20);
						
			if (hit.collider == leftScreen.collider)//左屏幕处理(控制移动与角度)
			{
				
				newTouchMovePos = Input.touches[i].position;			
				// A (0,0) anchor marks a fresh drag, so the first touch anchors to itself with no
				// offset.
				if (oldTouchMovePos == new Vector2(0,0))//旧位置变量为0则赋相同值
				{
				  oldTouchMovePos = newTouchMovePos;
				  touchMoveVector = Vector2.zero;
				}
				
				// A squared offset over 20 (about 4.5 pixels) counts as a drag. The offset is read
				// in the turret's frame, with screen x as right and screen y as forward, and the
				// hull turns toward it at rate 2 per second.
				if ((newTouchMovePos - oldTouchMovePos).sqrMagnitude > 20)//新旧位置差超过定值改变朝向
				{
				touchMoveVector = newTouchMovePos - oldTouchMovePos;
				testVector3 = tankUp.transform.TransformDirection(new Vector3 (touchMoveVector.x, 0, touchMoveVector.y));
		        transform.forward = Vector3.Lerp(transform.forward,tankUp.transform.TransformDirection(new Vector3 (touchMoveVector.x, 0, touchMoveVector.y)),Time.deltaTime * 2);
				}
				
				// Each frame the anchor moves toward the finger by a deltaTime fraction of the
				// gap, so it trails behind a held finger.
				if ((newTouchMovePos - oldTouchMovePos).sqrMagnitude > 21)//新旧位置差超过定值改变旧位置
						
				oldTouchMovePos = Vector2.Lerp(oldTouchMovePos , newTouchMovePos ,Time.deltaTime);	
								
				// Banks the model while dragging sideways. localEulerAngles reads 0 to 360, so
				// roll is applied only while it is within 0 to 30 or 330 to 360 degrees, and
				// banking stops past that.
				if(touchMoveVector.x>8)
					if((apacheModel.transform.localEulerAngles.z>-30&&apacheModel.transform.localEulerAngles.z<30)
					||(apacheModel.transform.localEulerAngles.z>330&&apacheModel.transform.localEulerAngles.z<390))
						apacheModel.transform.Rotate(-Vector3.forward * 50 * Time.deltaTime);
		
				if(touchMoveVector.x<-8)
					if((apacheModel.transform.localEulerAngles.z>-30&&apacheModel.transform.localEulerAngles.z<30)
					||(apacheModel.transform.localEulerAngles.z>330&&apacheModel.transform.localEulerAngles.z<390))
			        	apacheModel.transform.Rotate(Vector3.forward * 50 * Time.deltaTime);
						
				// Pitches on vertical drags past 2 while pitch is within 20 degrees of level. The
				// opposite pitch below is held to 15 degrees.
				if(touchMoveVector.y>2)
					if((apacheModel.transform.localEulerAngles.x>-20&&apacheModel.transform.localEulerAngles.x<20)
					||(apacheModel.transform.localEulerAngles.x>340&&apacheModel.transform.localEulerAngles.x<380))
						apacheModel.transform.Rotate(Vector3.right * 50 * Time.deltaTime);
						
				if(touchMoveVector.y<-2)
					if((apacheModel.transform.localEulerAngles.x>-15&&apacheModel.transform.localEulerAngles.x<15)
					||(apacheModel.transform.localEulerAngles.x>345&&apacheModel.transform.localEulerAngles.x<375))
						apacheModel.transform.Rotate(-Vector3.right * 50 * Time.deltaTime);
			 
			}
			 
			
			
			
			// Drives along the hull's forward axis at translateSpeed units per second once the
			// offset passes the same threshold of 20 used for steering.
			if (hit.collider == leftScreen.collider && touchMoveVector.sqrMagnitude > 20)//按住左屏移动
                transform.Translate(translateSpeed * transform.forward * Time.deltaTime,Space.World);
			
			
			
			
			if(hit.collider == buttonClimb.collider)//按住上升按钮
			{
				// Climbs at 10 units per second and clamps at 40.04788, the top of the height
				// range that the camera remap uses.
				transform.Translate(10*transform.up*Time.deltaTime,Space.World);//按下上升按钮改变高度
				
				if(transform.position.y > 40.04788f)//顶部转换高度与显示曲线限制
				{
					Vector3 climbPos = transform.position;
					climbPos.y = 40.04788f;
					transform.position = climbPos;
				}
				// Resets the right-screen anchor and offset every frame the button is held.
				newTouchRotatePos = Vector2.zero;//屏蔽旋转系统
				oldTouchRotatePos = Vector2.zero;
				touchRotateVector = Vector2.zero;
			}
			
			
		
			// Camera pitch and distance follow height linearly through remap. At y 0.5 the pitch
			// is -16, at 40.04788 it is 45.44893, and halfway (about 20.27) it is about 14.72.
			// This runs once per touch, so it updates only while the screen is touched.
			Vector3 cameraAngles = cameraRotation.transform.localEulerAngles;//摄像机旋转
			cameraAngles.x = remap(transform.position.y,0.5f,40.04788f,-16,45.44893f);
			cameraRotation.transform.localEulerAngles = cameraAngles;
			Vector3 cameraPos = cameraRotation.transform.localPosition;
			cameraPos.z = remap(transform.position.y,0.5f,40.04788f,-0.2837083f,1.435435f);
			cameraRotation.transform.localPosition = cameraPos;
			
			if(hit.collider == buttonDescend.collider)//按住下降按钮
			{
				// Descends at 9.45 units per second.
				transform.Translate(-9.45f*transform.up*Time.deltaTime,Space.World);//按下下降按钮改变高度	
				newTouchRotatePos = Vector2.zero;//屏蔽旋转系统
				oldTouchRotatePos = Vector2.zero;
				touchRotateVector = Vector2.zero;
			}				
			
			
			
			
			
			
			
			
			
			// Lifting the left-screen finger clears the anchor so the next drag starts fresh;
			// touchMoveVector keeps its last value.
			if(Input.touches[i].phase == TouchPhase.Ended && hit.collider == leftScreen.collider)//移动触屏结束(守望者模式)
			{			
				newTouchMovePos = Vector2.zero;
				oldTouchMovePos = Vector2.zero;
			}
								
				
				
			
			if(hit.collider == rightScreen.collider)//右屏幕处理		
			{
				
				newTouchRotatePos = Input.touches[i].position;
				
				if(oldTouchRotatePos == new Vector2(0,0))//赋值旧位置
				{
				  oldTouchRotatePos = newTouchRotatePos;
				  touchRotateVector = Vector2.zero;
				}
				
				// The right screen uses a lower threshold of 8, and its anchor eases at a third of
				// the left screen's rate.
				if ((newTouchRotatePos - oldTouchRotatePos).sqrMagnitude > 8)	
				touchRotateVector = newTouchRotatePos - oldTouchRotatePos;//取向量			
				
				if ((newTouchRotatePos - oldTouchRotatePos).sqrMagnitude > 8)					
				oldTouchRotatePos = Vector2.Lerp(oldTouchRotatePos , newTouchRotatePos ,Time.deltaTime / 3);	
				
			}
						
						
			
			if(hit.collider == rightScreen.collider)//按住右屏幕，根据位置转向
			{
				// Both branches turn by touchRotateVector.x times deltaTime, so the turret yaws at
				// the drag's x offset in degrees per second. Positive offsets turn one way and
				// negative the other; offsets within 8 are ignored.
				if(touchRotateVector.x > 8)				
				tankUp.transform.Rotate(0,1 * Time.deltaTime * touchRotateVector.x, 0);
					
				if(touchRotateVector.x < -8)
				tankUp.transform.Rotate(0,1 * -Time.deltaTime * -touchRotateVector.x, 0);	
					
			
			}
						
						
			
			
			// Lifting a right-screen finger clears the anchor and queues one burst for Update.
			if(Input.touches[i].phase == TouchPhase.Ended && hit.collider == rightScreen.collider)//发射子弹
			{				
				newTouchRotatePos = Vector2.zero;//屏蔽旋转系统
				oldTouchRotatePos = Vector2.zero;			
				fireBullet = true;
			}

						
				
			// Acts only on the frame the touch begins, and only while charges remain. The charge
			// itself is spent after the 0.5 s sweep, through LaserFinish and then Update.
			if(Input.touches[i].phase == TouchPhase.Began && hit.collider == buttonLaser.collider && PlayerPrefs.GetInt("laser") > 0)//按下激光发射键
			{
			
				laserLine1.active = true;
				laserLine2.active = true;
				AudioSource.PlayClipAtPoint (soundLaser, transform.position,1);
				StartCoroutine(rotateLaser(laserCenter1,laserCenter2,0.5f));
				Invoke("LaserFinish",0.5f);
			}
			
			
			
			
		}
		// Because && binds tighter than ||, the model is levelled when the drag offset is small (x
		// within ±2 and y within ±8), when nothing touches the screen, or when the only touch hit
		// the right screen.
		if((touchMoveVector.y < 8 && touchMoveVector.y > -8) &&
		(touchMoveVector.x < 2 && touchMoveVector.x > -2)||//摇杆方位为0或未触屏
		Input.touchCount == 0 || (Input.touchCount == 1 && hit.collider == rightScreen.collider))
		{			
			// Eases the x and z components of the model's rotation quaternion toward the turret's
			// at 4 per second, and copies the y component directly.
			Quaternion modelRotation = apacheModel.transform.rotation;
			modelRotation.x = Mathf.Lerp(apacheModel.transform.rotation.x,tankUp.transform.rotation.x,Time.deltaTime * 4);			
			apacheModel.transform.rotation = modelRotation;
			modelRotation = apacheModel.transform.rotation;
			modelRotation.z = Mathf.Lerp(apacheModel.transform.rotation.z,tankUp.transform.rotation.z,Time.deltaTime * 4);			
			apacheModel.transform.rotation = modelRotation;
			modelRotation = apacheModel.transform.rotation;
			modelRotation.y = tankUp.transform.rotation.y;			
			apacheModel.transform.rotation = modelRotation;
		}
			
	}
	

	void Start () 
	{
	    // Casting these to int gives 6 and 10.
	    float translateSpeed1 = 6.5f;
	    float translateSpeed2 = 10.5f;
		
		if(PlayerPrefs.GetInt("buyedapache") == 1)//更换武装直升机
		{
			nativeApacheModel.gameObject.SetActiveRecursively(true);
			nativeHelicopterModel.gameObject.SetActiveRecursively(false);
		}
		else
		{
			nativeApacheModel.gameObject.SetActiveRecursively(false);
			nativeHelicopterModel.gameObject.SetActiveRecursively(true);
		}
		
		
		fireRate = 0.1f;
		fireCishu = 0;
		// Setting fireTime one interval back lets the first shot pass the rate check straight
		// away.
		fireTime = 0 - fireRate;
		
		// Purchase levels 0 to 4 give speeds of 6, 9, 10, 12 and 14; any other level keeps the
		// inspector value. HP, laser charges and burst size below follow the same 0-to-4 pattern.
		if(PlayerPrefs.GetInt("buyedspeed") == 0)
			translateSpeed = (int)translateSpeed1;
		
		else if(PlayerPrefs.GetInt("buyedspeed") == 1)
			translateSpeed = 9;
		
		else if(PlayerPrefs.GetInt("buyedspeed") == 2)
			translateSpeed = (int)translateSpeed2;
		
		else if(PlayerPrefs.GetInt("buyedspeed") == 3)
			translateSpeed = 12;
		
		else if(PlayerPrefs.GetInt("buyedspeed") == 4)
			translateSpeed = 14;
			
			
		if(PlayerPrefs.GetInt("buyedhp") == 0)
			playerTankHp = 100;
			
		else if(PlayerPrefs.GetInt("buyedhp") == 1)
			playerTankHp = 150;			
		
		else if(PlayerPrefs.GetInt("buyedhp") == 2)
			playerTankHp = 200;
			
		else if(PlayerPrefs.GetInt("buyedhp") == 3)
			playerTankHp = 250;	
			
		else if(PlayerPrefs.GetInt("buyedhp") == 4)
			playerTankHp = 300;	
			
		
		
		// Rewrites the saved laser count at every start, so charges left from the previous level
		// are replaced.
		if(PlayerPrefs.GetInt("buyedlaser") == 0)
			PlayerPrefs.SetInt ("laser",3);
			
		else if(PlayerPrefs.GetInt("buyedlaser") == 1)
			PlayerPrefs.SetInt ("laser",5);			
		
		else if(PlayerPrefs.GetInt("buyedlaser") == 2)
			PlayerPrefs.SetInt ("laser",7);
			
		else if(PlayerPrefs.GetInt("buyedlaser") == 3)
			PlayerPrefs.SetInt ("laser",9);	
			
		else if(PlayerPrefs.GetInt("buyedlaser") == 4)
			PlayerPrefs.SetInt ("laser",12);	
		
		
		
		// Shots per burst range from 3 to 8.
		if(PlayerPrefs.GetInt("buyedbullet") == 0)	
			fireCishuLimit = 3;
			
		else if(PlayerPrefs.GetInt("buyedbullet") == 1)			
			fireCishuLimit = 4;
			
		else if(PlayerPrefs.GetInt("buyedbullet") == 2)	
			fireCishuLimit = 5;
			
		else if(PlayerPrefs.GetInt("buyedbullet") == 3)	
			fireCishuLimit = 6;
			
		else if(PlayerPrefs.GetInt("buyedbullet") == 4)	
			fireCishuLimit = 8;
		
	}
	

	/// <summary>
	/// Sweeps the two beams in opposite directions over `time` seconds. i climbs from 0 to 1 at
	/// rate 1/time; beam 1 yaws from 20 to -20 and beam 2 from -20 to 20. With time 0.5 the rate is
	/// 2, so both beams cross at 0 after 0.25 s. Lerp clamps, so the last frame lands on the end
	/// angles.
	/// </summary>
	IEnumerator rotateLaser(Transform thisTransform1,Transform thisTransform2,float time)//激光旋转效果
	{   
	    float i = 0; 
	    float rate = 1.0f/time;   
	    while (i < 1.0f)
	    {
	        i += Time.deltaTime * rate;	        
	             
	        Vector3 laserAngles1 = thisTransform1.localEulerAngles;
	        laserAngles1.y = Mathf.Lerp(20,-20,i); 
	        thisTransform1.localEulerAngles = laserAngles1;
	        Vector3 laserAngles2 = thisTransform2.localEulerAngles;
	        laserAngles2.y = Mathf.Lerp(-20,20,i);
	        thisTransform2.localEulerAngles = laserAngles2;
	        yield return null;
	    }
	}
	
	/// <summary>
	/// Invoked 0.5 s after the laser starts, which matches the sweep length.
	/// </summary>
	void LaserFinish()//激光结束
	{
		fireLaser = true;
		laserLine1.active = false;
		laserLine2.active = false;
	}
		
	
	void Update()
	{
		touchControll();
		
		// fireRate is 0.1, so a burst of fireCishuLimit shots (for example 5) takes about 0.4 s.
		if(fireBullet && Time.time > fireTime + fireRate)//连发子弹
		{
			fireTime = Time.time;
			fireCishu++;
			firePovit.animation.Stop();
			firePovit.animation.Play();
			firePovit2.animation.Stop();
			firePovit2.animation.Play();
			AudioSource.PlayClipAtPoint (soundFire, transform.position,1);
			// The bullet spawns 3 units ahead of the turret and faces the way the turret faces.
			Instantiate(bullet , tankUp.transform.position + tankUp.transform.TransformDirection(new Vector3(0,0,3)),tankUp.transform.rotation);
			if(fireCishu >= fireCishuLimit)//一轮结束
			{
				fireBullet = false;
				fireCishu = 0;
			}
		}
		
		// Because the charge is spent here, after the sweep, a second press during the sweep still
		// sees the old count.
		if(fireLaser)//激光次数减一
		{
			PlayerPrefs.SetInt ("laser",PlayerPrefs.GetInt("laser") - 1);
			fireLaser = false;
		}
	}
	
	void LateUpdate()
	{
		// Runs after movement, so the turret stays 0.5 above the hull.
		tankUp.transform.position = transform.position + new Vector3(0,0.5f,0);//上半对象位置
	}
	
	
	/// <summary>
	/// Maps value linearly from from1..to1 onto from2..to2 without clamping, so heights outside
	/// 0.5..40.04788 extrapolate.
	/// </summary>
	float remap(float value, float from1, float to1, float from2, float to2) //曲线取样
	{
	    return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}
