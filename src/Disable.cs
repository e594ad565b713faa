/*
 * Deactivates the GameObject it sits on whenever DisableBar is called.
 */
using UnityEngine;

public class Disable : MonoBehaviour {

    public void DisableBar() {
        this.gameObject.SetActive(false);
    }
}
