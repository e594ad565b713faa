/*
 * Only stores the iteractImage and attackImage sprites set in the Inspector; it has no behavior of
 * its own.
 */
using UnityEngine;

public class FireButtonImage : MonoBehaviour
{
    public Sprite iteractImage;
    public Sprite attackImage;
}
