/*
 * Loads the levelScreen scene as soon as this object starts.
 */
using UnityEngine;

public class gameLoadMenuScript : MonoBehaviour//加载菜单关卡，熟悉的序章，添加在genericGameObject7_Menu_1_Logo_4上
{
    

	void Start () 
	{
	
		Application.LoadLevel("levelScreen");
	}
    
	void Update ()
	{
	
	}
}
