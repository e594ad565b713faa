using UnityEngine;

public class Boss : MonoBehaviour
{
    public int bossMaxHealth;
    // Use this for initialization
    void Start()
    {
        // The value is read once in Start, so it records the parent's health at spawn time; the
        // parent must have an Enemy component.
        bossMaxHealth = GetComponentInParent<Enemy>().healthPoints;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
