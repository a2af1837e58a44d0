/*
 * Orbits this object around the point centerVec at radius DISTANCE_TO_CAM and 0.4 units above it,
 * always facing it. Vertical drags of the first touch raise or lower that point, and the object
 * named "Cube" is moved to where a ray toward the point first hits a collider.
 */
using UnityEngine;

[System.Serializable]
public partial class cameraRoll_js:MonoBehaviour
{
	public cameraRoll_js () {
		centerVec = new Vector3(2.09f,-0.25f,-0.87f);
		touchPos = new Vector3(0,0,-1);
	}

	static cameraRoll_js() {
		DISTANCE_TO_CAM = 2;
	}

	public virtual void Start () {}

	public virtual void Update () {
		if(isTouchBegan())
			touchPos = getTouchPosition();
		else if(isTouchMove())
		{
			Vector3 curPos = getTouchPosition();
			Vector3 moveVector= curPos - touchPos;
			moveVector.x = moveVector.x/Screen.width;
			// Scaling by screen size makes a drag across the full screen height move the center by
			// 1 unit.
			moveVector.y = moveVector.y/Screen.height;
			touchPos = curPos;
			
			centerVec.y += moveVector.y;
		}
		else if(isTouchEnd())
			touchPos = new Vector3(0,0,-1);
		
		// The angle is in degrees and grows 10 per second, so one orbit takes 36 seconds.
		ang += 10*Time.deltaTime;
		float rad = ang*Mathf.PI/180;
		
		// For example, at 90 degrees x equals centerVec.x and z is centerVec.z + 2.
		float xPos = centerVec.x + Mathf.Cos(rad)*DISTANCE_TO_CAM;
		float zPos = centerVec.z + Mathf.Sin(rad)*DISTANCE_TO_CAM;
		float yPos = centerVec.y + 0.4f;
		
		transform.position = new Vector3(xPos, yPos, zPos);
		transform.LookAt(centerVec);
				
		RaycastHit hitInfo = new RaycastHit();
		if(Physics.Raycast(transform.position, centerVec-transform.position, out hitInfo))
		{
			GameObject.Find("Cube").transform.position = hitInfo.point;
		}
		
	}

	public virtual bool isTouchBegan () {
		if(Input.touchCount==0) return false;
		
		return Input.GetTouch(0).phase==TouchPhase.Began;
	}

	public virtual bool isTouchMove () {
		if(Input.touchCount==0) return false;
		
		return Input.GetTouch(0).phase==TouchPhase.Moved;
	}

	public virtual bool isTouchEnd () {
		if(Input.touchCount==0) return false;     
		
		return Input.GetTouch(0).phase == TouchPhase.Ended; 
	}

	/// <summary>
	/// Only safe once one of the checks above has returned true.
	/// </summary>
	public virtual Vector3 getTouchPosition () {
		return Input.GetTouch(0).position;
	}

	public virtual void Main () {}
}
