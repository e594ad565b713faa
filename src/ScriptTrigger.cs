using UnityEngine;

/// <summary>
/// Marks a trigger area; PlayerText picks the line to say by this number.
/// </summary>
public class ScriptTrigger : MonoBehaviour
{
    public int scriptTriggerNumber;
}
