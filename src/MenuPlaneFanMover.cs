/*
 * Spins a propeller about one local axis at 200 degrees per second while rolling is true.
 */
using UnityEngine;

public class MenuPlaneFanMover : MonoBehaviour {
	public enum Propellar_dir{
		x,y,z
	}
	
	public bool rolling= false;						//롹맨에서 보여질때만 돌아가기
	public Cdata.Plane plane = Cdata.Plane.airacuda;
	public Propellar_dir propellar_dir = Propellar_dir.z;
	
	
	Transform tr;
	
	
	
	void Awake(){
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(rolling){
			// Scaling by frame time keeps the speed steady; at 50 frames per second, each frame
			// turns 4 degrees.
			float speed = (200)*Time.deltaTime;
			if(propellar_dir == Propellar_dir.y){
				tr.Rotate(0,speed,0);
			}else if(propellar_dir == Propellar_dir.z){
				tr.Rotate(0,0,speed);
			}else if(propellar_dir == Propellar_dir.x){
				tr.Rotate(speed,0,0);
			}
		}
	}
}
