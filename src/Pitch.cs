/*
 * Eases this object's local X rotation toward the negated, scaled pitch from the GameController's
 * UDPReceive2, at Time.deltaTime*2 per frame.
 */
using UnityEngine;

public class Pitch : MonoBehaviour {

	private UDPReceive2 faceAPI;
	public float multiplyer = 1.0f;
	
	void Start () {
		GameObject controller = GameObject.FindGameObjectWithTag("GameController");
		faceAPI = controller.GetComponentInChildren<UDPReceive2>();
	}
	
	void Update () {
		Quaternion targetRot = Quaternion.AngleAxis(faceAPI.pitch*-multiplyer, new Vector3(1.0f,0.0f,0.0f));
		transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRot, Time.deltaTime*2);
	}
}
