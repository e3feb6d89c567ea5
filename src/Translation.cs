using UnityEngine;

public class Translation : MonoBehaviour {

    public Vector3 orgPos;
    private UDPReceive2 faceAPI;

    public float multiplyer = 10.0f;
    public float yOffset = 3f;
    public float zOffset = -0.7f;

    // Use this for initialization
    private
    void Start () {
        // This needs a GameController-tagged object with a UDPReceive2 below it, or Update fails.
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        faceAPI = gameController.GetComponentInChildren<UDPReceive2>();
        //get position of object from which you translate
        orgPos = transform.position;
    }

    private
    void Update() {
        //get 3 coordinates from there
        Vector3 target = transform.position;
        //translate your object wrt retrieved coordinates
        Vector3 pos = new Vector3(Mathf.Lerp(target.x - orgPos.x, faceAPI.xPos*multiplyer, Time.deltaTime * 2f),
            Mathf.Lerp(transform.position.y-orgPos.y, faceAPI.yPos*multiplyer, Time.deltaTime * 2f),
            Mathf.Lerp(transform.position.z-orgPos.z, (faceAPI.zPos+zOffset)*-multiplyer,Time.deltaTime*2f));

        this.transform.position = orgPos + pos;
    }
}
