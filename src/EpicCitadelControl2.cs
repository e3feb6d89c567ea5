/*
 * Turns editor mouse or device touch input into first-person control: a tap outside the menu
 * rectangles walks the CharacterController to the point the tap's ray hits, and a drag turns the
 * body around Y and tilts the camera around X. Update sends input through OnTouchBegan,
 * OnTouchMoved and OnTouchEnded, which share the tracked finger id and its points. It then either
 * steps toward the target or applies gravity and jumping, and rotates last if a drag is active.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class EpicCitadelControl2 : MonoBehaviour 
{
	/// <summary>
	/// A value of -1 means no finger is tracked.
	/// </summary>
	private int leftFingerId = -1;
	private int rightFingerId = -1;
	public float kMovementSpeed = 10;
	public bool kInverse = false;
	public int rotationSpeed = 1;
	public Transform ownTransform;
	public Transform cameraTransform;
	public CharacterController characterController;
	public Camera _camera;
	
	private Rect menuRect;
	private Rect menuRect2;
	private Rect menuRect3;
	public Rect menuRect4;
	private Vector3 moveDirection = Vector3.zero;
	private Vector2 leftFingerStartPoint;
	private Vector2 leftFingerCurrentPoint;
	private Vector2 rightFingerStartPoint;
	private Vector2 rightFingerCurrentPoint;
	private Vector2 rightFingerLastPoint;
	private bool isRotating = false;
	private bool isMovingToTarget = false;
	private Vector3 targetPoint;
	
	private int but1Height;
	private int but1Width;
	private int but1Marge;
	private int but2Size = 90;
	private int logoSize = 90;
	private int logoMargin = 5;
	
	/// <summary>
	/// Layouts 0 and 1 build menu rectangles in Start; any other value leaves all four zero-sized,
	/// so no touch is blocked.
	/// </summary>
	public int layoutIdx = 99;

	void Start()
	{
		if(layoutIdx == 0)
		{	
			but1Height = 68;
			but1Width = 185;
			but1Marge = -18;
			// Screens wider than 1024 pixels double every size; the negative margin makes buttons
			// overlap.
			if(Screen.width>1024)
			{
				but1Height *= 2;
				but1Width *= 2;
				but1Marge *= 2;
				but2Size *= 2;
				logoSize *= 2;
				logoMargin *= 2;
			}

			// With the default sizes this is 4*68+3*(-18) = 218 pixels, anchored to the
			// bottom-right corner.
			int menu1Height = but1Height*4+but1Marge*3;
			menuRect = new Rect(Screen.width-but1Width,Screen.height-menu1Height,but1Width,menu1Height);
			menuRect2 = new Rect(Screen.width-but2Size-20,0,but2Size,but2Size*2);
			menuRect3 = new Rect(logoMargin,Screen.height-logoMargin-logoSize,logoSize,logoSize);
			menuRect4 = new Rect(0,0,0,0);
		}
		else if(layoutIdx == 1)
		{	
			but1Height = 62;
			but1Width = 231;
			but1Marge = -15;
			if(Screen.width>1024)
			{
				but1Height *= 2;
				but1Width *= 2;
				but1Marge *= 2;
				but2Size *= 2;
			}
			
			// With the default sizes this is (62-15)*6+31 = 313 pixels.
			int menu1Height = (but1Height+but1Marge)*6+31;
			menuRect = new Rect(0,0,but1Width,menu1Height);
			menuRect2 = new Rect(Screen.width-but2Size-20,0,but2Size,but2Size*2);
			menuRect3 = new Rect(0,0,0,0);
			menuRect4 = new Rect(0,0,0,0);
		}
	}
	
	void MoveToTarget()
	{
		Vector3 v = targetPoint - ownTransform.position;
		Vector3 move = v.normalized * kMovementSpeed;
		
		characterController.SimpleMove(move);
		
		// Arrival is judged on horizontal distance only, so a height gap to the hit point cannot
		// stop it.
		Vector3 cur = new Vector3(v.x, 0, v.z);
		if (cur.magnitude < 0.1f)
			isMovingToTarget = false;
	}
	
	void SetTarget(Vector2 screenPos)
	{
		Ray ray = _camera.ScreenPointToRay(screenPos);
		RaycastHit hit;
		
		// A ray that hits nothing leaves the old target and flag unchanged.
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
		{
			targetPoint = hit.point;
			isMovingToTarget = true;
		}
		
	}
	
	void OnTouchBegan(int fingerId, Vector2 pos)
	{
		// A touch starting on a menu rectangle cancels any walk and is not tracked.
		if (menuRect.Contains(pos) || menuRect2.Contains(pos) || menuRect3.Contains(pos) || menuRect4.Contains(pos))
		{
			isMovingToTarget = false;
			return;
		}
		
		// Only one finger is tracked; others are ignored until it ends.
		if (rightFingerId == -1)
		{
			rightFingerStartPoint = rightFingerCurrentPoint = rightFingerLastPoint = pos;
			rightFingerId = fingerId;
			isRotating = false;
		}
	}
	
	void OnTouchEnded(int fingerId)
	{
		if (fingerId == leftFingerId)
		{
			leftFingerId = -1;
		}
		else if (fingerId == rightFingerId)
		{
			rightFingerId = -1;
			// A release without a drag counts as a tap, aimed at where the touch began.
			if (!isRotating)
				SetTarget(rightFingerStartPoint);
		}
	}
	
	void OnTouchMoved(int fingerId, Vector2 pos)
	{
		if (fingerId == leftFingerId)
			leftFingerCurrentPoint = pos;
		else if (fingerId == rightFingerId)
		{
			rightFingerCurrentPoint = pos;
			// Moving more than 2 pixels from the start makes the touch a drag until release.
			if ((pos - rightFingerStartPoint).magnitude > 2)
				isRotating = true;
		}
	}
	
	private bool mouseCurStateDown = false;
	private bool mouseLastStateDown = false;
	private bool fakeMouseEnd = false;
	
	void Update()
	{
		if(Application.isEditor)
		{
			// The mouse acts as finger 0, and a release is found by comparing with last frame's
			// button state.
			mouseCurStateDown = Input.GetMouseButton(0);
			
			if (mouseLastStateDown && !mouseCurStateDown)
				fakeMouseEnd = true;
			else
				fakeMouseEnd = false;
			
			if (Input.GetMouseButtonDown(0))
				OnTouchBegan(0, Input.mousePosition);
			else if (fakeMouseEnd)
				OnTouchEnded(0);
			else if (leftFingerId != -1 || rightFingerId != -1)
				OnTouchMoved(0, Input.mousePosition);
			
			// The state is read after the handlers, so the next frame can see a release.
			mouseLastStateDown = Input.GetMouseButton(0);
		}
		else
		{
			//	handle touches
			int tc = Input.touchCount;
			for (int i = 0; i < tc; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Began)
					OnTouchBegan(t.fingerId, t.position);
				else if (t.phase == TouchPhase.Moved)
					OnTouchMoved(t.fingerId, t.position);
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					OnTouchEnded(t.fingerId);
			}
		}
		
		if (isMovingToTarget)
			MoveToTarget();
		else
		{
			//	Move the player
			characterController = (CharacterController)GetComponent("CharacterController");
			// Gravity adds -20 per second to vertical speed, and on the ground it starts again from 0,
			// or from 9 for a jump. Horizontal speed here is never changed.
			if (characterController.isGrounded)
			{
				moveDirection.y = Input.GetButton("Jump") ? 9 : 0;
			}
			moveDirection.y -= 20 * Time.deltaTime;
			characterController.Move(moveDirection * Time.deltaTime);
		}
		
		//	rotate/look at
		if (rightFingerId != -1)
		{
			if (isRotating)
				Rotate();
		}
	}
	
	//	Rotate the camera according to the difference between the last 
	//	2 preceeding touch points
	void Rotate()
	{
		Vector3 deltaOld, deltaNew;
		// Yaw comes from the world-space rays through the last and current points, pitch from the
		// same rays in camera space.
		deltaOld = _camera.ScreenPointToRay(rightFingerLastPoint).direction;
		deltaNew = _camera.ScreenPointToRay(rightFingerCurrentPoint).direction;
		Quaternion q = new Quaternion();
		q.SetFromToRotation(deltaOld, deltaNew);
		ownTransform.rotation = ownTransform.rotation
			* Quaternion.Euler(0, !kInverse ? -q.eulerAngles.y * rotationSpeed : q.eulerAngles.y * rotationSpeed , 0);
		q.SetFromToRotation(cameraTransform.InverseTransformDirection(deltaOld), 
		                    cameraTransform.InverseTransformDirection(deltaNew));
		float x = kInverse ? q.eulerAngles.x * rotationSpeed : -q.eulerAngles.x * rotationSpeed;
		cameraTransform.localRotation = Quaternion.Euler(x, 0, 0) * cameraTransform.localRotation;
		// Later frames then rotate only by movement since this one.
		rightFingerLastPoint = rightFingerCurrentPoint;
	}
}
