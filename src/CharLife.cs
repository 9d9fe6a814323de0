using UnityEngine;

/// <summary>
/// Full at the start; 0 or less is dead.
/// </summary>
public class CharLife : MonoBehaviour
{
    public float CurrentHealth = 100f;
}
