/*
 * Rewards watching an ad from one of the wallet buttons. OnPressButton plays an ad through
 * AdsManagerInfo, and its completion callback calls the Purchaser reward for this button's kind.
 * button2 rewards every ad, while button3 and button4 count down a PlayerPrefs-stored number of
 * ads and pay out when it reaches 0. SetPriceTextShow writes the button label, including the
 * remaining count.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPButtonScript : MonoBehaviour {
    public Font font;
    public int button3Num;
    public int button4Num;
    public enum IAPButton {
        button1 = 0,
        button2 = 1,
        button3 = 2,
        button4 = 3
    }
    public IAPButton iAPButton;
    public Text priceText;
    public Purchaser iAPManager;
    private bool iapFound = false;

    private void Awake()
    {
        font = Resources.Load<Font>("fonts/AilmentFont");
        // The counters default to 2 and 3 the first time and then persist between sessions.
        button3Num = PlayerPrefs.GetInt("button3", 2);
        button4Num = PlayerPrefs.GetInt("button4", 3);
    }

    void Start () {
        priceText = GetComponentInChildren<Text> ();
        priceText.font = font;
        SetPriceTextShow();
        iAPManager = FindObjectOfType<Purchaser> ();
    }

    void Update () {
    }

    public void OnPressButton() {
        Debug.Log("看视频获得金钱-----------");
        AdsManagerInfo.Instance.PlayAdsVideo(() => {
            if (iAPButton == IAPButton.button2) {
                iAPManager.Buy2ndPoints();
            }
            if (iAPButton == IAPButton.button3) {
                // Every second completed ad pays. The count goes from 2 to 1 and is saved; the
                // next ad takes it to 0, calls Buy3rdPoints and resets it to 2 before saving.
                button3Num -= 1;
                if(button3Num == 0)
                {
                    iAPManager.Buy3rdPoints();
                    button3Num = 2;
                }
                PlayerPrefs.SetInt("button3", button3Num);
            }
            if (iAPButton == IAPButton.button4) {
                button4Num -= 1;
                if(button4Num == 0)
                {
                    iAPManager.Buy4thPoints();
                    button4Num = 3;
                }
                PlayerPrefs.SetInt("button4", button4Num);
            }
        });
        // Refreshes the label once PlayAdsVideo returns. The callback itself does not refresh it.
        SetPriceTextShow();
    }

    private void SetPriceTextShow()
    {
        // button1 has no case here, so its label is left unchanged.
        if (iAPButton == IAPButton.button2)
        {
            priceText.text = "观看视频";
        }
        if (iAPButton == IAPButton.button3)
        {
            priceText.text = "观看视频 x " + button3Num;
        }
        if (iAPButton == IAPButton.button4)
        {
            priceText.text = "观看视频 x " + button4Num;
        }
    }
}
