/*
 * Pins a pooled UI marker to the edge of the screen, pointing toward a plane, and shows that
 * plane's remaining HP on a slider. setArrowFollower has to run before LateUpdate has a target.
 * Once the target is gone, the marker returns itself to the pool.
 */
using UnityEngine;

public class PlaneArrowFollower : MonoBehaviour {

	private PlaneMover pm;
	private Transform tr;
	private Transform target_tr;
	private Camera main_camera;
	private Camera ui_camera;
	private float maxHP;
	private UISlider hp_slider;
	public UISprite child_sprite;
	
	void Awake ()
	{
		tr = transform;
		main_camera = Camera.main;
		ui_camera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
		hp_slider = GetComponent<UISlider>(); 
	}
	public void setArrowFollower(PlaneMover _pm)
	{
		this.tr.localScale = new Vector3(1f, 1f, 1f);
		this.pm = _pm;
		// The HP at assignment is the full-bar reference, so a later HP of 60 against 100 gives a
		// slider value of 0.6.
		this.maxHP = this.pm.HP;
		this.target_tr = this.pm.transform;
		this.hp_slider.value = 1f;
		if(_pm.myTeam == Cdata.Team.Blue)
			child_sprite.spriteName = "icon_arrow_blue";
		else
			child_sprite.spriteName = "icon_arrow_enermy";
	}
	
	void LateUpdate () 
	{
		if(target_tr == null)
		{
			ObjectPool.Recycle(this.gameObject);
			return;
		}
		
		// Viewport coordinates run from 0 to 1 on screen, so values at or past 0 or 1 mean the
		// plane is off that edge.
		Vector3 screen_pos = main_camera.WorldToViewportPoint(target_tr.position);
		float zRot = 0f;
		// Off the left edge the marker is pinned at x 0.025 and angled 225 or 315 at the corners,
		// otherwise 270.
		if(screen_pos.x <= 0f)
		{
			if(screen_pos.y >= 1f)
			{
				zRot = 225f;
				screen_pos.x = 0.025f;
				screen_pos.y = 0.975f;
			
			}
			else if(screen_pos.y <= 0f)
			{
				zRot = 315f;
				screen_pos.x = 0.025f;
				screen_pos.y = 0.025f;
			}
			else
			{
				screen_pos.x = 0.025f;
				zRot = 270f;
			}
		}
		else if(screen_pos.x >= 1f)
		{
			if(screen_pos.y >= 1f)
			{
				zRot = 135f;
				screen_pos.x = 0.975f;
				screen_pos.y = 0.975f;
			}
			else if(screen_pos.y <= 0f)
			{
				zRot = 45f;
				screen_pos.x = 0.975f;
				screen_pos.y = 0.025f;
			}
			else
			{
				screen_pos.x = 0.975f;
				zRot = 90f;
			}
		}
		else
		{
			if(screen_pos.y <= 0f)
			{
				zRot = 0f;
				screen_pos.y = 0.025f;
			}
			else if(screen_pos.y >= 1)
			{
				zRot = 180f;
				screen_pos.y = 0.975f;
			}
			else
			{
				// On screen the marker is only lifted 0.05 above the plane and keeps zero
				// rotation.
				screen_pos.y += 0.05f;	
			}
		}
		screen_pos.z = 0;
		// The clamped viewport point is turned into a world position through the UI camera so the
		// marker sits in the UI layer.
		screen_pos = ui_camera.ViewportToWorldPoint(screen_pos);
		this.tr.position = screen_pos;
		this.tr.eulerAngles = new Vector3(0f, 0f, zRot);
		
		this.hp_slider.value = pm.HP / maxHP;
	}
}
