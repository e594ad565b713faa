/*
 * Empty marker component that Gun.initializeGun looks up to show a gun sprite.
 */
using UnityEngine;

public class GunIventoryImage : MonoBehaviour {
}
