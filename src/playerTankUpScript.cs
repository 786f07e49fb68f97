using UnityEngine;

public class playerTankUpScript : MonoBehaviour//玩家炮筒
{
	/// <summary>
	/// None of these fields are read by any script.
	/// </summary>
	public GameObject scoreDisplay;//分数
	public GameObject beDestroy;//击毁效果
	public GameObject playerTankDown;//玩家下半角色
	
	void Start () 
	{		
	}
    
	void Update () 
	{
		 
	}
}
