using UnityEngine;

/// <summary>
/// Walks each frame towards its goal: a point, or a target that it keeps following.
/// </summary>
public class AICharacter : MonoBehaviour
{
    public float walkSpeed = 1.5f;

    private Vector3? goal;
    private Vector3? post;
    private Transform target;

    public void Follow(Vector3 point)
    {
        target = null;
        goal = post = point;
    }

    public void Follow(Transform target)
    {
        this.target = target;
    }

    public void Attack(Transform target)
    {
        Follow(target);
    }

    /// <summary>
    /// With no route, goes back to its post: the last point that it was told to follow.
    /// </summary>
    public void Patrol(Transform[] route)
    {
        target = null;
        goal = post;
    }

    void Update()
    {
        if (target)
            goal = target.position;
        if (goal.HasValue)
            transform.position = Vector3.MoveTowards(transform.position, goal.Value, walkSpeed * Time.deltaTime);
    }
}
