/*
 * Shows the damage and attack rate of the gun nearest the player while any collider on the gun
 * layer lies within detectGunRadius. The physics check only gates the search: the shown values
 * come from scanning every object tagged Gun and reading its Gun component. When nothing is in
 * range, the texts keep their last values.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunDescriptionPanel : MonoBehaviour {
    public Text AttackRate;
    public Text Damage;
    private PlayerController player;
    private Transform closestGun;
    public bool IsGunAround;
    [SerializeField]
    private float detectGunRadius;
    [SerializeField]
    private LayerMask whatIsGun;

    void Awake()
    {
        // These values are shown until a gun first comes within range.
        Damage.text = "3";
        AttackRate.text = "2";
    }

    void Start () {
        player = FindObjectOfType<PlayerController>();
    }

    void Update () {
        // The returned Collider2D converts to true when a collider is found.
        IsGunAround = Physics2D.OverlapCircle(player.transform.position, detectGunRadius, whatIsGun);
        if (IsGunAround == true)
        {
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("Gun");
            float distance = Mathf.Infinity;
            Vector3 position = player.transform.position;
            foreach (GameObject go in gos)
            {
                // Squared distance keeps the same ordering as real distance without a square root.
                float curDistance = (go.transform.position - position).sqrMagnitude;
                // Objects without a Gun are skipped, so after the loop the text shows the nearest
                // object that has one.
                if (curDistance < distance && go.GetComponent<Gun>() != null)
                {
                    closestGun = go.transform;
                    distance = curDistance;
                    if (closestGun.GetComponent<Gun>() != null)
                    {
                        Damage.text = closestGun.GetComponent<Gun>().bulletDamage.ToString();
                        AttackRate.text = closestGun.GetComponent<Gun>().attackRate.ToString();
                    }
                }
            }
        }
    }
}
