using UnityEngine;

/// <summary>
/// Full at the start; 0 or less is wrecked.
/// </summary>
public class CarLife : MonoBehaviour
{
    public float CurrentHealth = 100f;
}
