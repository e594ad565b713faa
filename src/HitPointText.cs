/*
 * Draws a hit point text mesh in the PlayerText sorting layer and destroys it after a random
 * lifetime.
 */
using UnityEngine;

public class HitPointText : MonoBehaviour {

    private MeshRenderer textComponent;
    public float minDestroyTime;
    public float maxDestroyTime;

    void Start () {
        textComponent = GetComponent<MeshRenderer> ();
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 2;
        // Random.Range with floats picks a lifetime between minDestroyTime and maxDestroyTime.
        Destroy (gameObject, Random.Range (minDestroyTime, maxDestroyTime));
    }
}
