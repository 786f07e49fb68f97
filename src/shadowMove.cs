using UnityEngine;

public class shadowMove : MonoBehaviour //Apache阴影。阴影花屏解决了，Rigidbody坐标+物理计算/和PreRender摄像机不能处于同一物体内
{
	public Transform apache;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void LateUpdate ()
	{
		Vector3 shadowPos = transform.position;
		// Follows only x and z; the shadow keeps its own height on the ground.
		shadowPos.x = apache.position.x;
		shadowPos.z = apache.position.z;
		transform.position = shadowPos;
		Vector3 shadowAngles = transform.eulerAngles;
		// The −90 lines the sprite's yaw up with the model's heading.
		shadowAngles.y = apache.eulerAngles.y - 90;
		transform.eulerAngles = shadowAngles;
	}
}
