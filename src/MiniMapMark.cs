using UnityEngine;

/// <summary>
/// The taxi's mark on the minimap: it stands on its target while it has one.
/// </summary>
public class MiniMapMark : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target)
            transform.position = target.position;
    }
}
