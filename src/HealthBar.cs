/*
 * Fills a UI image in proportion to GlobalControl's current health over maximum health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {
    private float fillAmount;
    [SerializeField]
    private Image filler;
    public float Value {
        set {
            // Update assigns MaxValue first, so this frame's maximum is used.
            fillAmount = Map (value, 0, MaxValue, 0, 1); 
        }
    }
    private float MaxValue;

    void Update () {
        // HandleBar runs before the new value is computed, so the image shows the fraction from
        // the previous frame.
        HandleBar ();
        MaxValue = GlobalControl.control.maxHealthPoints;
        Value = GlobalControl.control.healthPoints;
    }

    private void HandleBar() {
        // Writes to the image only when the fraction has changed.
        if (fillAmount != filler.fillAmount) {
            filler.fillAmount = fillAmount;
        }
    }

    private float Map (float value, float inMin, float inMax, float outMin, float outMax) {
        // Linear remap: mapping 0 to 120 onto 0 to 1, health 30 gives 30 / 120 = 0.25.
        return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }
}
