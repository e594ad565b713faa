/*
 * Animates a gate that opens for objects tagged PlayerTrigger or Enemy while the gate is not
 * locked. Entering sets isOpening, staying sets isOpened and leaving clears isOpened. The public
 * methods switch the gate between a passable state and a blocking Walls state on layer 13, clear
 * the animator flags and play the opening sound.
 */
using UnityEngine;

public class Gates : MonoBehaviour
{
    private Animator myAnim;
    public bool gateLocked;
    public int gateNumber;
    public AudioClip locked;
    public AudioClip opening;
    private SpriteRenderer spriteRenderer;
    public GameObject gateMarker;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = 3;
        myAnim = GetComponent<Animator>();
        gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A locked gate ignores all three trigger events, so its animator flags stay as they are.
        if((other.tag == "PlayerTrigger" || other.tag == "Enemy") && !gateLocked)
        {
           myAnim.SetBool("isOpening", true);
        }
    }
    
    private void OnTriggerStay2D(Collider2D other)
    {
        if((other.tag == "PlayerTrigger" || other.tag == "Enemy") && !gateLocked)
        {
            myAnim.SetBool("isOpened", true);
        }
        
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if((other.tag == "PlayerTrigger" || other.tag == "Enemy") && !gateLocked)
        {
            myAnim.SetBool("isOpened", false);
        }
    }

    public void unlockedDoor() 
    {
        gameObject.tag = "Untagged";
        gameObject.layer = 0;
    }

    public void lockedDoor() 
    {
        gameObject.tag = "Walls";
        gameObject.layer = 13;
        myAnim.SetBool("isOpening", false);
    }

    public void lockingDoor() 
    {
        myAnim.SetBool("isOpened", false);
    }
    public void gatesSound() 
    {
        // The opening sound is skipped when the shared effects source is already playing.
        if (!SoundManager.instance.efxSource.isPlaying)
        {    
            SoundManager.instance.RandomizeSfx(opening);
        }
    }
}
