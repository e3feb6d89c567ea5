using UnityEngine;

public class Roll : MonoBehaviour {
	//	will rotate the head
	
	private UDPReceive2 faceAPI;
	public float multiplyer = 1.0f;
	
	// Use this for initialization
	void Start () {
		// Needs an object tagged GameController with UDPReceive2 in its children.
		GameObject controller = GameObject.FindGameObjectWithTag("GameController");
		faceAPI = controller.GetComponentInChildren<UDPReceive2>();
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion targetRot = Quaternion.AngleAxis(faceAPI.roll*multiplyer, new Vector3(0.0f,0.0f,1.0f));
		// The head eases toward the target instead of snapping. The step depends on frame time.
		transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRot, Time.deltaTime*2);
	}
}
