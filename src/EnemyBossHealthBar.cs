/*
 * Drives the boss health bar UI. Start finds the single Boss and reads its maximum health. Each
 * Update, while the boss's Enemy is alive and the AttackController reports the boss nearby, it
 * plays the intro animations, scales the Image fill to current/max health and prints
 * "current/max". Once the boss is dead and no longer around, it plays the outro animations
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBossHealthBar : MonoBehaviour
{
    private float fillAmount;
    [SerializeField]private Image filler;
    private Boss boss;
    private float MaxValue;
    public Text bossHealthText;
    private AttackController attackController;
    private Animator bossHealthAnim;
    public Animator pointsAnim;

    public float Value
    {
        set
        {
            // Linear remap of health into the 0 to 1 fill range: 150 of 300 health gives 0.5.
            fillAmount = Map(value, 0, MaxValue, 0, 1);
        }
    }

    private void Start()
    {
        boss = FindObjectOfType<Boss>();
        bossHealthAnim = GetComponent<Animator>();
        attackController = FindObjectOfType<AttackController>();
        if(boss != null)
        {
            MaxValue = boss.bossMaxHealth;
            bossHealthText.text = boss.GetComponentInParent<Enemy>().healthPoints.ToString() + "/" + MaxValue.ToString();
        }
    }

    private void Update()
    {
        if(boss != null && !boss.GetComponentInParent<Enemy>().isDead && attackController.isBossAround)
        {
            pointsAnim.Play("PointIn");
            bossHealthAnim.Play("BossHealthBarIn");
            // HandleBar runs before Value is updated, so the Image shows the fill computed on the
            // previous frame.
            HandleBar();
            Value = boss.GetComponentInParent<Enemy>().healthPoints;
            bossHealthText.text = boss.GetComponentInParent<Enemy>().healthPoints.ToString() + "/" + MaxValue.ToString();
        }else if(boss != null && boss.GetComponentInParent<Enemy>().isDead && !attackController.isBossAround)
        {
            pointsAnim.Play("PointOut");
            bossHealthAnim.Play("BossHealthBarOut");
        }
    }

    private void HandleBar()
    {
        if(fillAmount != filler.fillAmount)
        {
            filler.fillAmount = fillAmount;
        }
    }

    private float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }
}
