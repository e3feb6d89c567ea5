using UnityEngine;


public class CSCommands : MonoBehaviour {

    public GameObject target;

    // show() and hide() come on the receive thread, where no scene calls are allowed:
    // they only note the wish, under a lock, and Update applies it.
    private bool? showTarget;
    private readonly object wishLock = new object();

    public
    void show() {
        lock (wishLock) showTarget = true;
    }

    public
    void hide() {
        lock (wishLock) showTarget = false;
    }

    void Update() {
        bool? wish;
        lock (wishLock) {
            wish = showTarget;
            showTarget = null;
        }
        if (wish.HasValue) {
            target.SetActive(wish.Value);
        }
    }
}
