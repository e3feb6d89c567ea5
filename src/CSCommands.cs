using UnityEngine;


public class CSCommands : MonoBehaviour {

    public GameObject target;

    // show() and hide() come on the receive thread, where no scene calls are allowed:
    // they only note the wish, and Update applies it.
    private bool? showTarget;

    public
    void show() {
        showTarget = true;
    }

    public
    void hide() {
        showTarget = false;
    }

    void Update() {
        if (showTarget.HasValue) {
            target.SetActive(showTarget.Value);
            showTarget = null;
        }
    }
}
