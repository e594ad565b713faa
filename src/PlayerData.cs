/*
 * Holds one snapshot of the player's progress, gun and companion state and game settings as plain
 * public fields; [System.Serializable] lets serializers that honor it save and load the object
 * whole.
 */
using UnityEngine;

[System.Serializable]
class PlayerData
{

	public int healthPoints;
    public float moveSpeed;
    public int maxHealthPoints;

    public int xPoints;
    public int activatedGun;
    /// <summary>
    /// Arrays stay null until assigned, and whoever fills them sets their length.
    /// </summary>
    public bool[] gunsAvailable;

    public string savedLevel;

    public bool didDie;

    public int killedEnemies;

    public bool[] companionsAvailable;

    public int[] compHealthPoints;

    public bool weaponryOn;

    public int qualityLevel;

    public bool graphicsOptimized;

    public float sounds;

    public bool soundsOff;

    public bool music;

    public bool musicOff;

    public bool playerInvincibleOn;

    public bool shieldButtonOn;

    public bool hardcoreON;

    public bool firstGameEver;

    public int appLaunches;

    public bool joystickStaysInFixedPosition;

   
}
