using UnityEngine;

/// <summary>Walks the hero along the ground towards an x position.</summary>
public class GroundMovement : MonoBehaviour
{
    /// <summary>World units per second.</summary>
    public float speed = 2f;

    /// <summary>One frame's step towards x, stopping on it.</summary>
    public void MoveTowards(float x)
    {
        Vector3 position = transform.position;
        position.x = Mathf.MoveTowards(position.x, x, speed * Time.deltaTime);
        transform.position = position;
    }
}
