/*
 * Puts its text mesh on the PlayerText sorting layer at order 2, then destroys itself after a
 * random 0.4 to 0.7 seconds.
 */
using UnityEngine;

public class FirstAidPointText : MonoBehaviour
{
    private MeshRenderer textComponent;

    private void Start()
    {
        textComponent = GetComponent<MeshRenderer>();
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 2;
        Destroy(gameObject, Random.Range(0.4f, 0.7f));
    }
}
