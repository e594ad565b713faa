/*
 * Moves the camera each physics step toward every flagged Target, sets how fast it follows from
 * the enemy and companion flags of the AttackController, and adds a decaying random shake on top.
 * It writes AttackController.IsCompanionAround itself, from whether a companion with an enabled
 * Target exists, and reads that flag back in the same step. Targets and the companion are found
 * only once in Start, so objects spawned later are not followed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraControl : MonoBehaviour
{
    [SerializeField]
    private Target[] targets;
    private int i;
    private AttackController attackController;
    public float smoothing = 12f;
    public Vector3 targetPos;
    private Vector3 screenShakeOffset;
    private float screenShakeAmount;
    private float screenShakeDecay = 1.4f;
    private Companion companion;
    private Target companionTarget;

    // Use this for initialization
    void Start()
    {
        attackController = FindObjectOfType<AttackController>();
        targets = FindObjectsOfType<Target>();

        // A level without an active companion leaves companion and companionTarget null.
        companion = FindObjectOfType<Companion>();
        if (companion != null)
        {
            companionTarget = companion.GetComponent<Target>();
        }

       
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].isTarget && targets[i].enabled)
            {
                targetPos = new Vector3(targets[i].transform.position.x, targets[i].transform.position.y, transform.position.z);
                // The lerp fraction is smoothing times the step length (Time.deltaTime gives the
                // fixed step inside FixedUpdate). At 12 with a 0.02 s step the camera closes 24%
                // of the gap each step; at 2 it closes only 4%.
                transform.position = Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime);
                continue;
            }
        }

        if (companion != null && companionTarget.enabled)
        {
            attackController.IsCompanionAround = true;
        }

        else
        {
            attackController.IsCompanionAround = false;
        }
       

        // An enemy nearby pins smoothing to 2, and a companion pins it to 5. Otherwise it climbs
        // by 8 per second while at or below 12, so it can end slightly above 12.
        if (attackController.IsEnemyAround)
        {
            this.smoothing = 2f;

        } else if (attackController.IsCompanionAround)
        {
            this.smoothing = 5f;
        }

        else if (!attackController.IsEnemyAround)
        {
            if (this.smoothing <= 12f)
            {
                this.smoothing += 8f * Time.deltaTime;
            }
        }

        else if (!attackController.IsCompanionAround)
        {
            if (this.smoothing <= 12f)
            {
                this.smoothing += 8f * Time.deltaTime;
            }
        }

        if (screenShakeAmount > 0)
        {
            // Each axis gets a fresh random offset within plus or minus the current amount. The
            // amount falls by 1.4 per second, so ScreenShake(0.7) lasts about half a second.
            screenShakeOffset = new Vector3(Random.Range(-screenShakeAmount, screenShakeAmount), Random.Range(-screenShakeAmount, screenShakeAmount), 0f);

            screenShakeAmount -= Time.deltaTime * screenShakeDecay;
        }
        else
        {
            screenShakeOffset = Vector3.zero;
        }

        // The offset is added after the lerp, and the next step lerps back toward targetPos, which
        // produces the jitter.
        transform.position += screenShakeOffset;
    }

    /// <summary>
    /// Replaces any shake still running rather than adding to it.
    /// </summary>
    public void ScreenShake(float toShake)
    {
        screenShakeAmount = toShake;
    }
}
