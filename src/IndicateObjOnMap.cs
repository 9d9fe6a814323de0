using UnityEngine;

/// <summary>
/// Shows its object on the minimap while it is there.
/// </summary>
public class IndicateObjOnMap : MonoBehaviour
{
}
