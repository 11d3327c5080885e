/*
 * Keeps the camera on target_tr, which set points at the user transform. Each LateUpdate clamps
 * the height to 20–50, places the camera 50 units away horizontally and eases its rotation toward
 * the target.
 */
using UnityEngine;


public class CameraFolower : MonoBehaviour {
	private Transform tr;
	private Transform target_tr;
	
	Transform user_tr;
	Transform rader_tr;

	[Range(0,5)]
	public int cameraRange=0;

	
	void Awake () {
		tr=transform;
	}

	public void set(Transform _user_tr, Transform _rader_tr)
	{
		user_tr=_user_tr;
		rader_tr=_rader_tr;
		target_tr=user_tr;
	}

	//------------------------------
	void LateUpdate () {
		if(target_tr)
		{
			Vector3 _tmpPos=target_tr.position;
			_tmpPos.x=-50f;
			if(_tmpPos.y<=20f)
			{
				_tmpPos.y=20f;
			}else if(_tmpPos.y>=50f)
			{
				_tmpPos.y=50f;
			}

			// cameraRange is used as radians: 0 puts the camera 50 units along −x, and 1 swings it
			// about 57 degrees.
			_tmpPos.x=target_tr.position.x-50f*Mathf.Cos(cameraRange);
			_tmpPos.z=target_tr.position.z-50f* Mathf.Sin(cameraRange);
			tr.position= _tmpPos;
			
			Vector3 _tmpRot=target_tr.position-tr.position;
			Quaternion tar_rot=Quaternion.LookRotation(_tmpRot);
			tr.rotation=Quaternion.Lerp(tr.rotation,tar_rot,Time.deltaTime*4f);
		}
	}
}
