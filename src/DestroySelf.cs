/*
 * Counts time while active. Once the count passes timeout, it destroys the object, or hides it
 * when UseRelease is off.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour {
    public bool UseRelease;
    private float time;
    public float timeout = 0.5f;

    void Update() {
        time += Time.deltaTime;
        if (time > timeout) {
            if (UseRelease)
                Object.Destroy(gameObject);
            else {
                // Resetting lets the countdown start over when the object is shown again.
                time = 0;
                gameObject.SetActive(false);
            }
        }
    }

    public void SetTimeOut(float t) {
        timeout = t;
    }

    public void ResetTime() {
        time = 0;
    }
}
