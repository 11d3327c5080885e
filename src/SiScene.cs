/*
 * Three Unity scene helpers work together: one moves an object with the keyboard axes, one orbits
 * a camera around a chosen target, and one saves a PNG screenshot on a key press. si_cam_target
 * takes its heading from Camera.main. si_camera follows whatever Transform is assigned to
 * cam_target, and it reads that position in LateUpdate, after objects have moved in Update.
 */
#pragma warning disable 1591
#pragma warning disable 414
[System.Serializable]
public partial class si_cam_target : UnityEngine.MonoBehaviour
{
    public float move_speed;

    public si_cam_target()
    {
        move_speed = 2f;
    }

    public virtual void Update()
    {
        // Only the camera's yaw is copied, so the object stays upright while facing the same way
        // as the view.
        transform.rotation = UnityEngine.Quaternion.Euler(0, UnityEngine.Camera.main.transform.eulerAngles.y, 0);
        // The move is made in the object's own space, so "Vertical" pushes it along the camera's
        // heading. Multiplying by deltaTime makes move_speed a speed in units per second.
        transform.Translate(new UnityEngine.Vector3(UnityEngine.Input.GetAxis("Horizontal") * move_speed * UnityEngine.Time.deltaTime, 0, UnityEngine.Input.GetAxis("Vertical") * move_speed * UnityEngine.Time.deltaTime), transform);
    }
}
[System.Serializable]
public partial class si_camera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform cam_target;
    public float cam_target_height;
    public float cam_distance;
    public float max_cam_distance;
    public float min_cam_distance;
    public float x_speed;
    public float y_speed;
    public float y_min_limit;
    public float y_max_limit;
    public float zoom_rate;
    public float rotation_damping;
    private float x;
    private float y;

    public si_camera()
    {
        cam_target_height = 1f;
        cam_distance = 12;
        max_cam_distance = 12;
        // With these defaults the minimum and maximum are equal, so the clamp holds the distance
        // at 12 and the scroll wheel has no visible effect.
        min_cam_distance = 12;
        x_speed = 250f;
        y_speed = 120f;
        y_min_limit = 45;
        // The minimum and maximum are also equal here, so the pitch is clamped to 45 degrees
        // whatever the mouse does.
        y_max_limit = 45;
        zoom_rate = 20;
        rotation_damping = 5f;
    }

    public virtual void Start()
    {
        UnityEngine.Vector3 angles;
        angles = transform.eulerAngles;
        // The Euler y angle is the yaw and x is the pitch; they are stored in the names that
        // LateUpdate passes to Quaternion.Euler(y, x, 0).
        x = angles.y;
        y = angles.x;
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
    }

    public virtual void LateUpdate()
    {
        if (!cam_target)
        {
            return;
        }

        // Mouse button 2 is the middle button; the camera rotates only while it is held down.
        if (UnityEngine.Input.GetMouseButton(2))
        {
            x = x + UnityEngine.Input.GetAxis("Mouse X") * x_speed * 0.02f;
            y = y - UnityEngine.Input.GetAxis("Mouse Y") * y_speed * 0.02f;
        }

        cam_distance -= UnityEngine.Input.GetAxis("Mouse ScrollWheel") * 20 * UnityEngine.Time.deltaTime * zoom_rate;
        cam_distance = UnityEngine.Mathf.Clamp(cam_distance, min_cam_distance, max_cam_distance);
        y = ClampAngle(y, y_min_limit, y_max_limit);
        UnityEngine.Quaternion rotation;
        rotation = UnityEngine.Quaternion.Euler(y, x, 0);
        UnityEngine.Vector3 position;
        // Example: with no rotation, cam_distance 12 and cam_target_height 1, a target at the
        // origin puts the camera at (0, 1, -12).
        position = cam_target.position - (rotation * UnityEngine.Vector3.forward * cam_distance + new UnityEngine.Vector3(0, -cam_target_height, 0));
        transform.rotation = rotation;
        transform.position = position;
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // The angle is wrapped by 360 at most once before clamping, so -370 becomes -10.
        if (!(angle >= -360))
        {
            angle = angle + 360;
        }

        if (!(angle <= 360))
        {
            angle = angle - 360;
        }

        return UnityEngine.Mathf.Clamp(angle, min, max);
    }
}
[System.Serializable]
public partial class si_screen_shot : UnityEngine.MonoBehaviour
{
    public UnityEngine.KeyCode key_screenshot;

    public si_screen_shot()
    {
        key_screenshot = UnityEngine.KeyCode.Print;
    }

    public virtual void Update()
    {
        if (UnityEngine.Input.GetKeyDown(key_screenshot))
        {
            StartCoroutine_Auto(save_screen());
        }
    }

    public virtual global::System.Collections.IEnumerator save_screen()
    {
        // Waiting for the end of the frame lets ReadPixels capture the fully rendered frame.
        yield return new UnityEngine.WaitForEndOfFrame();
        int width;
        int height;
        UnityEngine.Texture2D tex;
        byte[] bytes;
        width = UnityEngine.Screen.width;
        height = UnityEngine.Screen.height;
        tex = new UnityEngine.Texture2D(width, height, UnityEngine.TextureFormat.RGB24, false);
        tex.ReadPixels(new UnityEngine.Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);
        System.IO.FileStream fs;
        string str_path;
        str_path = UnityEngine.Application.dataPath + "/../SavedScreen.png";
        // FileMode.Create overwrites the file, so each screenshot replaces the previous
        // SavedScreen.png, saved one folder above the data path.
        fs = new System.IO.FileStream(str_path, System.IO.FileMode.Create);
        System.IO.BinaryWriter w;
        w = new System.IO.BinaryWriter(fs);
        w.Write(bytes);
        w.Close();
        fs.Close();
    }
}
