using UnityEngine;

/// <summary>The hero's special move: walking right to meet the next wave (SpecialMovementType.WALKRIGHT).</summary>
public class SpecialMovement : MonoBehaviour
{
    /// <summary>World units per second.</summary>
    public float speed = 2f;

    /// <summary>One frame's step to the right.</summary>
    public void WalkRight()
    {
        transform.position += Vector3.right * speed * Time.deltaTime;
    }
}
