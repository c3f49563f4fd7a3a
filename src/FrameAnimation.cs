/*
 * Plays a looping walk cycle. Move picks the sprite array for a direction and starts the frame
 * coroutine only if none is running. Later Move calls just swap the array that the running loop
 * reads. MoveStop ends the loop and shows the first frame of the current array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrameAnimation : MonoBehaviour
{
    public enum FrameAnimationDirection {left,right,down,up };
    public Sprite[] leftSprites;
    public Sprite[] rightSprites;
    public Sprite[] upSprites;
    public Sprite[] downSprites;
    Sprite[] nowSprites;
    public int FramePerSecond;
    public FrameAnimationDirection nowDirection;
    SpriteRenderer sr;
    public bool stop = true;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    public void Move(FrameAnimationDirection direction)
    {
        switch (direction)
        {
            case FrameAnimationDirection.left:
                MoveLeft();
                break;
            case FrameAnimationDirection.right:
                MoveRight();
                break;
            case FrameAnimationDirection.down:
                MoveDown();
                break;
            case FrameAnimationDirection.up:
                MoveUp();
                break;
            default:
                break;
        }
        // The stop flag keeps a second frame coroutine from starting while one is already running.
        if (stop)
        {
            stop = false;
            StartCoroutine(Move());
        }
    }

    public void MoveRight()
    {
        nowSprites = rightSprites;
        nowDirection = FrameAnimationDirection.right;
    }
    public void MoveLeft()
    {
        nowSprites = leftSprites;
        nowDirection = FrameAnimationDirection.left;
    }
    public void MoveUp()
    {
        nowSprites = upSprites;
        nowDirection = FrameAnimationDirection.up;
    }
    public void MoveDown()
    {
        nowSprites = downSprites;
        nowDirection = FrameAnimationDirection.down;
    }

    IEnumerator Move()
    {
        int i = 0;
        while (true)
        {
            // The index resets once it passes the end, so switching to a shorter array mid-loop
            // wraps around instead of reading past it. For example, at i = 3 with a 3-sprite
            // array, frame 0 is shown.
            if(i>nowSprites.Length-1)
            {
                i = 0;
            }
            sr.sprite = nowSprites[i];
            i++;
            // Each frame lasts 1 / FramePerSecond seconds; for example, 8 gives 0.125 s.
            yield return new WaitForSeconds(1f / FramePerSecond);
        }
    }

    public void MoveStop()
    {
        // StopAllCoroutines stops every coroutine on this component, not only the frame loop.
        StopAllCoroutines();
        stop = true;
        if (nowSprites!=null&&nowSprites.Length > 0)
        {
            sr.sprite = nowSprites[0];
        }
    }


}
