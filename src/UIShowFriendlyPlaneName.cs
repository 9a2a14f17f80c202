 /*
  * Shows a friendly plane's name after the main camera has looked at it for one second. Each
  * frame, RaycastPlane locks onto the FriendlyPlane hit within 100 units, and CheckFriendlyPlane
  * adds to the lock time. Once that time reaches 1, the text is placed 3 units in front of the
  * camera showing the plane's remark from GlobalConfig._MonsterData.
  */
 using UnityEngine;
using UnityEngine.UI;
 
 public class UIShowFriendlyPlaneName : MonoBehaviour {
	
	private Text planeNameText;		//无人机名称显示text
	RaycastHit hitPoint;
	Ray ray;
	
	FriendlyPlane plane;
	
	bool isLockFriendlyPlane=false;
	
	float lockFriendlyPlaneTime;
	
	
	private void Awake()
	{
		planeNameText=transform.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		RaycastPlane();
		CheckFriendlyPlane();
	}
	
	/// <summary>
	/// 射线检测
	/// </summary>
	private void RaycastPlane()
	{
		//射线的发射点  Camera.main为公共摄像机
		hitPoint = new RaycastHit();
		ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
		if (Physics.Raycast(ray, out hitPoint, 100))
		{
			
			FriendlyPlane p=hitPoint.transform.GetComponent<FriendlyPlane>();
			if(p!=null){

				// Hitting the same plane again keeps the timer running. Hitting a different plane
				// clears the lock, so the new plane is only locked on the following frame and its
				// timer restarts from 0.
				if(plane==null){
					plane=p;	
					isLockFriendlyPlane=true;
				}else if(plane!=p){
					HidePlaneName();
				}
			}else{
				HidePlaneName();
			}
		}else{
			HidePlaneName();
		}
	}
	
	
	/// <summary>
	/// 检测无人机是否锁定，锁定时间达到最低限度，就显示无人机的标识
	/// </summary>
	private void CheckFriendlyPlane()
	{
		if(isLockFriendlyPlane){
			lockFriendlyPlaneTime+=Time.deltaTime;	//检测无人机是否锁定的时间计数
			if(lockFriendlyPlaneTime>=1){	//达到无人机锁定的最低时间要求
				ShowName(plane.id);		//显示无人机的标识
			}	
		}
	}
	
	/// <summary>
	/// 显示无人机的名字
	/// </summary>
	/// <param name="id">无人机的ID</param>
	private void ShowName(int id)
	{
		Vector3 pos=Camera.main.transform.position+Camera.main.transform.forward*3;	
		MonsterItem monsterItem =GlobalConfig._MonsterData.GetItemByID(id);
		if(monsterItem!=null){
			transform.position=	pos;
			planeNameText.text=monsterItem.remark;
		}
	}
	
	
	/// <summary>
	/// 隐藏飞机名称信息；
	/// </summary>
	private void HidePlaneName()
	{
		isLockFriendlyPlane=false;
		lockFriendlyPlaneTime=0;
		planeNameText.text=string.Empty;
		plane=null;
	}
}
