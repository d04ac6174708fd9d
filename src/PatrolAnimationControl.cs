/*
 * Makes a hero wander: it rests for a random time, then walks at SPEED to a random x inside
 * screenLimit shrunk by MARGIN, playing WALK and then IDLE through the AnimationBridge under the
 * character. Update does nothing until Init has run.
 */
using UnityEngine;

/// <summary>
/// Idle wandering of a team hero on the home screen: it walks to a random x inside the screen, rests
/// a few seconds, and goes again.
/// </summary>
public class PatrolAnimationControl : MonoBehaviour
{
    private const float SPEED = 1f;
    private const float MARGIN = 1f;

    private Character character;
    private AnimationBridge animationBridge;
    private Vector2 screenLimit;
    private float targetX;
    /// <summary>
    /// Above 0 means resting; at or below 0 means walking towards targetX.
    /// </summary>
    private float restLeft;

    public void Init(Character character, float screenWidthInWorld, Vector2 screenLimit)
    {
        this.character = character;
        this.screenLimit = screenLimit;
        animationBridge = character.GetComponentInChildren<AnimationBridge>();
        targetX = transform.position.x;
        // The first rest lasts 1 to 3 seconds, and targetX starts at the hero's current x.
        restLeft = Random.Range(1f, 3f);
    }

    private void Update()
    {
        if (character == null)
        {
            return;
        }
        if (restLeft > 0)
        {
            restLeft -= Time.deltaTime;
            if (restLeft <= 0)
            {
                // For limits (-8, 8), the target falls between -7 and 7.
                targetX = Random.Range(screenLimit.x + MARGIN, screenLimit.y - MARGIN);
                // The hero is flipped only when the walk direction differs from the way it faces.
                if ((targetX > transform.position.x) != character.GetComponentInChildren<UnitySpriteDirectionFacer>().FacingRight)
                {
                    character.SwitchDirection();
                }
                animationBridge.Play("WALK", true);
            }
            return;
        }
        Vector3 position = transform.position;
        position.x = Mathf.MoveTowards(position.x, targetX, SPEED * Time.deltaTime);
        transform.position = position;
        // MoveTowards lands exactly on targetX, so this ends the walk and starts a rest of 2 to 4
        // seconds.
        if (Mathf.Approximately(position.x, targetX))
        {
            restLeft = Random.Range(2f, 4f);
            animationBridge.Play("IDLE", true);
        }
    }
}
