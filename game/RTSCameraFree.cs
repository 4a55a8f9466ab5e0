using UnityEngine;
using System;

[System.Serializable]
public class RTSCameraFree : MonoBehaviour
{
	
	/// <summary>
	/// fov, fovmax and min are never read in this class.
	/// </summary>
	public int fov = 60;
	public int fovmax = 90;
	public int min = 30;
	
	
	// Speed of movement
	// 移动速度
	public int ScrollSpeed = 15;
	
	// Size of the space (as a percentage of screen width) around the edge of the main window that will trigger a scroll. E.g., 0.01 means that when the mouse is within 1% of the edge of the screen scrolling will happen.
	// 鼠标所在位置距离主窗口边缘的距离，单位：屏幕宽度的百分比
	public float ScrollEdge = 0.01f;
	
	
	// Whether or not scrolling side-to-side, up-and-down, and diagonally are enabled or disabled, respectively.
	// 是否可向左横移，是否可向上纵移，是否可向左上横移
	public int HorizontalScroll = 1;
	public int VerticalScroll = 1;
	public int DiagonalScroll = 1;
	
	/// <summary>
	/// PanSpeed, ZoomRange, ZoomZpeed and ZoomRotation below are never read in this class.
	/// </summary>
	// Speed of panning with the middle mouse button (or ctrl + left mouse button on a Mac)
	// 视角采用鼠标按住方式时移动速度
	public int PanSpeed = 10;
	
	// Range of zoom
	public Vector2 ZoomRange = new Vector2(-5, 5);
	
	// Enable or disable zooming by scrolling in and out, and speed of zoom based on scrolling.
	// 是否可使用鼠标中间滚轮进行缩放变焦
	public int ZoomZpeed = 1;
	// Rotation during zoom
	// 放大缩小时能否旋转摄像机
	public int ZoomRotation = 1;
	
	// Initial position
	// 摄像机初始位置
	private Vector3 InitPos;
	private Vector3 InitRotation;
	
	public float rotationSpeed = 1.0f;

	// 摄像机的最大最小高度
	public double minCamHeight;
	public double maxCamHeight;

	// Use this for initialization
	public virtual void Start ()
	{
		// remember initial position
		InitPos = transform.position;
		// InitPos and InitRotation are stored here but never read.
		InitRotation = transform.eulerAngles;

		// 将游戏开始时摄像机位置高度设为地形高度 + 70
		float terrainHeight = Terrain.activeTerrain.SampleHeight( GetComponent<Camera>().transform.position) + 70;
		Vector3 cameraPos = Camera.main.transform.position;
		cameraPos.y = terrainHeight;
		Camera.main.transform.position = cameraPos;
		// zoom range
		minCamHeight = 65;
		maxCamHeight = 75;
	}
	// Update is called once per frame

	public virtual void Update ()
	{
		// These are set to 65 and 75 again every frame, so values set in the Inspector never last,
		// and the limits are not applied to the position anywhere.
		minCamHeight = 65;
		maxCamHeight = 75;
		
		
		
		
		// Edge and WASD panning are skipped while mouse button 2 is held. Each axis takes at most
		// one direction per frame, since the else-if gives right priority over left and up over
		// down.
		if(!Input.GetKey("mouse 2")) {
		// Checks for mouse at edges of screen and moves camera if it is at the edge. Also checks for the WASD keys.
		Vector3 panStart = transform.position;
		if(HorizontalScroll == 1 && (Input.GetKey("d") || Input.mousePosition.x >= Screen.width*(1 - ScrollEdge)))
			transform.Translate(Time.deltaTime*ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180),0,Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World);
		else if(HorizontalScroll == 1 && (Input.GetKey("a") || Input.mousePosition.x <= Screen.width*ScrollEdge))
			transform.Translate(Time.deltaTime*-ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180),0,Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World);
			
		// A vertical move in the same frame as a horizontal one scrolls diagonally.
		if(VerticalScroll == 1 && (DiagonalScroll == 1 || transform.position == panStart) && (Input.GetKey("w") || Input.mousePosition.y >= Screen.height*(1 - ScrollEdge)))
			transform.Translate(Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180),0,Time.deltaTime*ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World);
		else if(VerticalScroll == 1 && (DiagonalScroll == 1 || transform.position == panStart) && (Input.GetKey("s") || Input.mousePosition.y <= Screen.height*ScrollEdge))
			transform.Translate(Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180),0,Time.deltaTime*-ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World);
		}
		
		
		
		
		
		// Taken before any zoom move, so every raycast below uses the facing from the start of
		// this frame.
		Vector3 currentCamDir = transform.TransformDirection(Vector3.forward);
		// zoom by scrolling
		if(Input.GetAxis("Mouse ScrollWheel") > 0) // If scrolling in...
		{
			// Move by zoom
			transform.Translate(2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World);
			
			// This applies the exact opposite of the step just taken, so a blocked zoom leaves the
			// camera where it began the frame. Euler x from 0 to 180 is this branch's case, and a
			// hit within 50 units ahead cancels the move.
			if(Camera.main.transform.rotation.eulerAngles.x <= 180 && Physics.Raycast(this.transform.position, currentCamDir, 50))// If there is something in front of the camera & it's looking up...
				transform.Translate(2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World); // Move back
			
			// The back ray reaches 150 units, three times the 50-unit reach of the front ray, so
			// zooming in only holds if something lies within 150 units behind.
			if(Camera.main.transform.rotation.eulerAngles.x >= 180 && !Physics.Raycast(this.transform.position, -currentCamDir, 150)) // If there is nothing behind the camera & it's looking down...
				transform.Translate(2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World); // Move back
		}
		// GetAxis is read again here, so at most one of the two zoom blocks can run, because a
		// single value cannot be both above and below zero.
		if(Input.GetAxis("Mouse ScrollWheel") < 0) // If scrolling out...
		{
			// Move by zoom
			transform.Translate(2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*(Math.PI/180)), Space.World);
			
			// This mirrors the zoom-in checks with the directions swapped, and each undo uses the
			// same factor of 2 and sqrt(2) as the move so the two steps cancel out.
			if(Camera.main.transform.rotation.eulerAngles.x >= 180 && Physics.Raycast(this.transform.position, -currentCamDir, 50)) // If there is something behind the camera & it's zoomed in...
				transform.Translate(2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World); // Move back
			
			if(Camera.main.transform.rotation.eulerAngles.x <= 180 && !Physics.Raycast(this.transform.position, currentCamDir, 150)) // If there is nothing in front of the camera & it's looking up...
				transform.Translate(2*Time.deltaTime*ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), 2*Time.deltaTime*-ScrollSpeed*(float) Math.Sin(Camera.main.transform.rotation.eulerAngles.x*Math.PI/180)*(float) Math.Pow(2, 1f/2), 2*Time.deltaTime*ScrollSpeed*(float) Math.Cos(Camera.main.transform.rotation.eulerAngles.y*Math.PI/180), Space.World); // Move back
		}
		
		float rotationX, rotationY;
		//鼠标右键旋转场景

		if (Input.GetMouseButton(1))
		{
			// Yaw spins about the world up axis and pitch about the local x axis. This keeps the
			// horizon level, because world yaw adds no roll.
			rotationX = rotationSpeed * Input.GetAxis("Mouse X");
			rotationY = rotationSpeed * Input.GetAxis("Mouse Y"); 
			transform.Rotate(0,rotationX, 0, Space.World);
			transform.Rotate(rotationY, 0, 0);
			// After the pitch is applied, it is undone if the new angle lands in a blocked range
			// of 90 to 180 or 180 to 270. Since eulerAngles stays in 0 to 360, the < 0 test is
			// never true.
			if (Camera.main.transform.rotation.eulerAngles.x >= 90)
				if (Camera.main.transform.rotation.eulerAngles.x <= 180)
					transform.Rotate (-rotationY, 0, 0); 
			if (Camera.main.transform.rotation.eulerAngles.x >= 180 && Camera.main.transform.rotation.eulerAngles.x <= 270 || Camera.main.transform.rotation.eulerAngles.x < 0)
				transform.Rotate (-rotationY, 0, 0);
			if (Camera.main.transform.rotation.eulerAngles.z >= 160)
				if (Camera.main.transform.rotation.eulerAngles.z <= 200)
					transform.Rotate (-rotationY, 0, 0); 
	}
	}

}
