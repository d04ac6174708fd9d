using System;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;

/// <summary>
/// Scrolls a set of scene transforms (clouds, the jail's rat) along x at speed units per second,
/// wrapping each one to the other side once it leaves the screen by MARGIN. Driven by its owner's
/// Init and Update.
/// </summary>
[Serializable]
public class MovingObject
{
    private const float MARGIN = 2f;

    public List<Transform> transformList = new List<Transform>();
    public float speed = 0.5f;

    private Vector2 limit;

    public List<Transform> TransformList
    {
        get { return transformList; }
    }

    public void Init()
    {
        Vector2 screen = Utility.GetScreenWidthLimit();
        limit = new Vector2(screen.x - MARGIN, screen.y + MARGIN);
    }

    public void Update()
    {
        foreach (Transform t in transformList)
        {
            Vector3 position = t.position;
            position.x += speed * Time.deltaTime;
            if (position.x > limit.y)
            {
                position.x = limit.x;
            }
            else if (position.x < limit.x)
            {
                position.x = limit.y;
            }
            t.position = position;
        }
    }
}
