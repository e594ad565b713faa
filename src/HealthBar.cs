using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an image in proportion to health over max health.
/// </summary>
public class HealthBar : MonoBehaviour {
    private float fillAmount;
    [SerializeField]
    private Image filler;
    public float Value {
        set {
            // Uses the MaxValue from the previous frame, since it is assigned after Value in
            // Update. With MaxValue 0 the division gives infinity or NaN.
            fillAmount = Map (value, 0, MaxValue, 0, 1); 
        }
    }
    private float MaxValue;

    void Update () {
        // Draws last frame's value before the new one is computed, so the bar lags one frame.
        HandleBar ();
        Value = GlobalControl.control.healthPoints;
        MaxValue = GlobalControl.control.maxHealthPoints;
    }

    private void HandleBar() {
        if (fillAmount != filler.fillAmount) {
            filler.fillAmount = fillAmount;
        }
    }

    private float Map (float value, float inMin, float inMax, float outMin, float outMax) {
        // Linear remap: health 30 of 120 gives 0.25.
        return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }
}
