/*
 * Persistent singleton that holds the player's progress and game settings across scenes. The first
 * instance survives scene loads and any later copies destroy themselves. Update pushes quality,
 * volume and music state to Unity every frame. Progress is stored as JSON in playerSettings.dat
 * through Save and Load. Points and settings use gameSettings.dat through the settings pair, which
 * also runs on quit, on pause and on resume. Both files use PlayerData, each with different fields
 * filled. The reset methods delete a file and restore some defaults in memory.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

public class GlobalControl : MonoBehaviour
{
public static GlobalControl control;

public float moveSpeed;
public int healthPoints;
public int maxHealthPoints;
public int xPoints;
public int activatedGun;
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
public AudioSource levelMusic;
public bool playerInvincibleOn;
public bool shieldButtonOn;
public bool hardcoreON;
public bool joystickStaysInFixedPosition = true;
public bool firstGameEver;
public int appLaunches;

void Awake()
{
    if(control == null) 
    {
        DontDestroyOnLoad(gameObject);
        control = this;
    }else if(control != this) 
    {
        // Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
        // duplicate.
        Destroy(gameObject);
    }

    // firstGameEver is true unless both save files exist, and Load can later overwrite it with the
    // saved value.
    if(File.Exists(Application.persistentDataPath + "/playerSettings.dat") && File.Exists(Application.persistentDataPath + "/gameSettings.dat")) 
    {
        firstGameEver = false;
    }else 
    {
        firstGameEver = true;
    }

}
void Update() 
{ 
    QualitySettings.SetQualityLevel(qualityLevel);
    AudioListener.volume = sounds;
    // The music source is enabled or disabled every frame from the music flag, so levelMusic has
    // to be set.
    levelMusic.enabled = music;
}

//保存玩家角色的数据
public void Save() 
{
    PlayerData data = new PlayerData();
    data.healthPoints = healthPoints;
    data.activatedGun = activatedGun;
    data.maxHealthPoints = maxHealthPoints;
    data.savedLevel = savedLevel;
    data.didDie = didDie;
    data.killedEnemies = killedEnemies;
    data.weaponryOn = weaponryOn;
    data.playerInvincibleOn = playerInvincibleOn;
    data.shieldButtonOn = shieldButtonOn;
    data.moveSpeed = moveSpeed;
    data.firstGameEver = firstGameEver;

    for(int i = 0; i < gunsAvailable.Length; i++) 
    {
        // Each pass assigns the whole array reference, so the saved data shares the live array.
        data.gunsAvailable = gunsAvailable;
    }
    for(int i = 0; i < companionsAvailable.Length; i++) 
    {
        data.companionsAvailable = companionsAvailable;
    }
    for(int i = 0; i < compHealthPoints.Length; i++) 
    {
        data.compHealthPoints = compHealthPoints;
    }
    // The file is overwritten on each call, and the settings fields are written at their default
    // values.
    File.WriteAllText(Application.persistentDataPath + "/playerSettings.dat", JsonConvert.SerializeObject(data));
}

//加载玩家角色的数据
public void Load() 
{
    if(File.Exists(Application.persistentDataPath + "/playerSettings.dat"))
        {
            PlayerData data = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerSettings.dat"));
            healthPoints = data.healthPoints;
            activatedGun = data.activatedGun;
            maxHealthPoints = data.maxHealthPoints;
            savedLevel = data.savedLevel;
            didDie = data.didDie;
            killedEnemies = data.killedEnemies;
            weaponryOn = data.weaponryOn;
            playerInvincibleOn = data.playerInvincibleOn;
            shieldButtonOn = data.shieldButtonOn;
            moveSpeed = data.moveSpeed;
            firstGameEver = data.firstGameEver;

            // The loop runs once per element of the current array, so if the current array is
            // empty, the saved array is not taken.
            for(int i = 0; i < gunsAvailable.Length; i++) 
            {
                gunsAvailable = data.gunsAvailable;
            }
            for(int i = 0; i < companionsAvailable.Length; i++) 
            {
                companionsAvailable = data.companionsAvailable;
            }
            for(int i = 0; i < compHealthPoints.Length; i++) 
            {
                compHealthPoints = data.compHealthPoints;
            }
        } 
}

//单独保存游戏设置的数据
public void SavePointsAndGameSettings() 
{
    // Only these settings fields are filled; the progress fields are written at their default
    // values, and LoadPointsAndGameSettings does not read them.
    File.WriteAllText(Application.persistentDataPath + "/gameSettings.dat", JsonConvert.SerializeObject(new PlayerData {xPoints = xPoints, qualityLevel = qualityLevel, graphicsOptimized = graphicsOptimized,
     sounds = sounds, soundsOff = soundsOff, music = music, musicOff = musicOff, appLaunches = appLaunches,
     joystickStaysInFixedPosition = joystickStaysInFixedPosition, hardcoreON = hardcoreON}));
}

//单独加载游戏设置的数据
public void LoadPointsAndGameSettings() 
{
    // If the file is missing, nothing changes and the values in memory stay.
    if(File.Exists(Application.persistentDataPath + "/gameSettings.dat"))
        {
            PlayerData data = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/gameSettings.dat"));

            xPoints = data.xPoints;
            qualityLevel = data.qualityLevel;
            graphicsOptimized = data.graphicsOptimized;
            sounds = data.sounds;
            soundsOff = data.soundsOff;
            music = data.music;
            appLaunches = data.appLaunches;
            musicOff = data.musicOff;
            hardcoreON = data.hardcoreON;
            joystickStaysInFixedPosition = data.joystickStaysInFixedPosition;
        }
}

void OnApplicationQuit() 
{
    SavePointsAndGameSettings();
}

void OnApplicationPause(bool pause)
{
    if(pause) 
    {
        // Points and settings are saved on pause and reloaded from disk on resume.
        SavePointsAndGameSettings();
    }else
    {
        LoadPointsAndGameSettings();
    }
}

public void ResetSavedPointsAndGameSettings()
{
    if(File.Exists(Application.persistentDataPath + "/gameSettings.dat")) 
        {
            File.Delete(Application.persistentDataPath + "/gameSettings.dat");
        }
        // Only points and the joystick flag are reset in memory; the other settings keep their
        // current values until they are loaded or changed.
        xPoints = 0;
        joystickStaysInFixedPosition = true;
}

public void ResetSaved()
{
    if(File.Exists(Application.persistentDataPath + "/playerSettings.dat")) {
            File.Delete(Application.persistentDataPath + "/playerSettings.dat");
        }
        healthPoints = 200;
        activatedGun = 0;
        maxHealthPoints = 200;
        didDie = false;
        killedEnemies = 0;
        weaponryOn = false;
        playerInvincibleOn = false;
        shieldButtonOn = false;
        moveSpeed = 6;
        firstGameEver = true;

        // The loop starts at index 1, so the first gun keeps its current availability.
        for(int i = 1; i < gunsAvailable.Length; i++) 
        {
            gunsAvailable[i] = false;
        }
        for(int i = 0; i < companionsAvailable.Length; i++) 
        {
            companionsAvailable[i] = false;
        }
        for(int i = 0; i < compHealthPoints.Length; i++) 
        {
            // Each companion's health resets to 1500, unlike the 1200 used on revive.
            compHealthPoints[i] = 1500;
        }
}
}
