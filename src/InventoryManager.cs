/*
 * Shows one gun object at a time and keeps which gun is chosen and which guns are owned in the
 * shared GlobalControl.control state, so the choice outlasts this component. Start restores the
 * saved gun, marks it owned, hides every gun and then shows that one, then loads the localized gun
 * names. Each ChangeGun or GunInventory press moves to the next owned gun, wrapping to index 0. A
 * broken gun loses ownership and the player falls back to gun 0.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour {
	public GameObject[] guns; 
	public string[] gunNames;
	public int activeGun;
	private int i;
	public AudioClip changeGunSound;

	void Start () {
		activeGun = GlobalControl.control.activatedGun;
		// Marks the restored gun as owned, so a saved choice is always one the cycle can come back
		// to.
		GlobalControl.control.gunsAvailable [activeGun] = true;
		DeactivateGuns ();
		SetGunActive (activeGun);
		//Localization
		gunNames[0] = Localization.Locale.CurrentLanguageStrings["gun_1"].Replace("\\n", "" + '\n');
		// Key gun_N fills slot N-1, and literal backslash-n sequences become real line breaks;
		// gunNames must already hold at least 22 entries.
		gunNames[1] = Localization.Locale.CurrentLanguageStrings["gun_2"].Replace("\\n", "" + '\n');
		gunNames[2] = Localization.Locale.CurrentLanguageStrings["gun_3"].Replace("\\n", "" + '\n');
		gunNames[3] = Localization.Locale.CurrentLanguageStrings["gun_4"].Replace("\\n", "" + '\n');
		gunNames[4] = Localization.Locale.CurrentLanguageStrings["gun_5"].Replace("\\n", "" + '\n');
		gunNames[5] = Localization.Locale.CurrentLanguageStrings["gun_6"].Replace("\\n", "" + '\n');
		gunNames[6] = Localization.Locale.CurrentLanguageStrings["gun_7"].Replace("\\n", "" + '\n');
		gunNames[7] = Localization.Locale.CurrentLanguageStrings["gun_8"].Replace("\\n", "" + '\n');
		gunNames[8] = Localization.Locale.CurrentLanguageStrings["gun_9"].Replace("\\n", "" + '\n');
		gunNames[9] = Localization.Locale.CurrentLanguageStrings["gun_10"].Replace("\\n", "" + '\n');
		gunNames[10] = Localization.Locale.CurrentLanguageStrings["gun_11"].Replace("\\n", "" + '\n');
		gunNames[11] = Localization.Locale.CurrentLanguageStrings["gun_12"].Replace("\\n", "" + '\n');
		gunNames[12] = Localization.Locale.CurrentLanguageStrings["gun_13"].Replace("\\n", "" + '\n');
		gunNames[13] = Localization.Locale.CurrentLanguageStrings["gun_14"].Replace("\\n", "" + '\n');
		gunNames[14] = Localization.Locale.CurrentLanguageStrings["gun_15"].Replace("\\n", "" + '\n');
		gunNames[15] = Localization.Locale.CurrentLanguageStrings["gun_16"].Replace("\\n", "" + '\n');
		gunNames[16] = Localization.Locale.CurrentLanguageStrings["gun_17"].Replace("\\n", "" + '\n');
		gunNames[17] = Localization.Locale.CurrentLanguageStrings["gun_18"].Replace("\\n", "" + '\n');
		gunNames[18] = Localization.Locale.CurrentLanguageStrings["gun_19"].Replace("\\n", "" + '\n');
		gunNames[19] = Localization.Locale.CurrentLanguageStrings["gun_20"].Replace("\\n", "" + '\n');
		gunNames[20] = Localization.Locale.CurrentLanguageStrings["gun_21"].Replace("\\n", "" + '\n');
		gunNames[21] = Localization.Locale.CurrentLanguageStrings["gun_22"].Replace("\\n", "" + '\n');

	}

	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown ("ChangeGun") || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("GunInventory")) {
			SoundManager.instance.RandomizeSfx(changeGunSound);
			// The search starts just after the current gun. With 5 guns, gun 3 active and guns
			// {0,1,3} owned, index 4 fails, so the second loop picks 0. If only the current gun is
			// owned, nothing changes, but the sound has already played.
			i = activeGun + 1;
			while (i < guns.Length) {
				if (GlobalControl.control.gunsAvailable [i]) {
					activeGun = i;
					SetGunActive (activeGun);
					return;
				}
				i++;
			}
			i = 0;
			// Stops before activeGun so the current gun is never picked again.
			while (i < activeGun) {
				if (GlobalControl.control.gunsAvailable [i]) {
					activeGun = i;
					SetGunActive (activeGun);
					return;
				}
				i++;
			}
		}
	}

	public void SetGunActive(int whichGun){
		DeactivateGuns ();
		// The gun is shown before the Gun lookup because GetComponentInChildren skips inactive
		// objects by default.
		guns [whichGun].SetActive (true);
		guns [whichGun].GetComponentInChildren<Gun> ().initializeGun ();
		GlobalControl.control.activatedGun = whichGun;
	}

	void DeactivateGuns(){
		for (int i = 0; i < guns.Length; i++) {
			guns [i].SetActive (false);
		}
	}

	public void ActivateGuns(int whichGun){
		// Only records ownership and does not equip the gun.
		GlobalControl.control.gunsAvailable[whichGun] = true;
	}

	public void DeactivateBrokenGun(int whichGun){
		// Gun 0 never loses ownership; for it, this only shows and re-initializes it.
		if (whichGun > 0) {
			guns [whichGun].SetActive (false);
			guns [0].SetActive (true);
			guns [0].GetComponentInChildren<Gun> ().initializeGun ();
			GlobalControl.control.gunsAvailable [whichGun] = false;
			// Gun 0 is now the one in hand and the one the next Start restores.
			activeGun = 0;
			GlobalControl.control.activatedGun = 0;
		} else {
			guns [0].SetActive (true);
			guns [whichGun].GetComponentInChildren<Gun> ().initializeGun ();
		}
	}
}
