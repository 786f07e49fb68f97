/*
 * Every frame, points this object's forward axis straight at fireTarget, including any height
 * difference.
 */
using UnityEngine;

public class fireRotation : MonoBehaviour//炮台旋转，挂在genericGameObject1_Tanket_1_High_of_2
{	
    public GameObject fireTarget;//炮台目标
    	
	void Start () 
	{		
	}
    
	void Update () 
	{
	      transform.forward = fireTarget.transform.position - transform.position;
	}
}
