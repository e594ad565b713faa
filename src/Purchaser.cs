/*
 * Keeps one instance alive across scene loads and grants points. Each Buy method adds a fixed
 * amount to the shared GlobalControl total and saves it at once, so a purchase persists without
 * any further call. Each frame it also rewrites Price1 from the current language table.
 */
using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{

    public string Price1;
    public string Price2;
    public string Price3;
    public string Price4;

    public static string product_2nd_points = "product_2nd_points";
    public static string product_3rd_points = "product_3rd_points";
    public static string product_5th_points = "product_5th_points";

    public AudioClip buySoundSuccess;
    private AudioSource audioSource;
    public AudioClip buttonSound;

    public static Purchaser purchaserInstance;

    /// <summary>
    /// The first instance to wake becomes the shared one and survives scene changes; any later copy
    /// destroys its own GameObject, so only one stays.
    /// </summary>
    void Awake()
    {
        if (purchaserInstance == null)
        {
            DontDestroyOnLoad(gameObject);
            purchaserInstance = this;

        }
        else if (purchaserInstance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Taken from the same GameObject; it is null if no AudioSource is attached there.
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        // Price1 is rewritten only while non-null, and the lookup indexes the table directly by
        // the watchad key, with escaped line breaks made real.
        if (Price1 != null)
        {
            Price1 = Localization.Locale.CurrentLanguageStrings["watchad"].Replace("\\n", "\n");
        }

    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

    }

    private bool IsInitialized()
    {
        return false;
    }

    public void Buy2ndPoints()
    {
        // Adds 1000 points; the next two methods add 2500 and 4000. Saving right after keeps the
        // stored total in step with the new value.
        GlobalControl.control.xPoints = (GlobalControl.control.xPoints + 1000);
        GlobalControl.control.SavePointsAndGameSettings();
    }

    public void Buy3rdPoints()
    {
        GlobalControl.control.xPoints = (GlobalControl.control.xPoints + 2500);
        GlobalControl.control.SavePointsAndGameSettings();
    }

    public void Buy4thPoints()
    {
        GlobalControl.control.xPoints = (GlobalControl.control.xPoints + 4000);
        GlobalControl.control.SavePointsAndGameSettings();
    }

    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {

        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
