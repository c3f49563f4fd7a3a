using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 主角：walks a found path one tile a step and triggers what stands on the way.
/// </summary>
public class PlayerController : MonoBehaviour {
    // Seconds one step takes.
    private float stepTime = 0.1f;
    private List<Vector2> movePoints = new List<Vector2>();

    public void MovePath(List<Vector2> path) {
        StopAllCoroutines();
        movePoints = path;
        StartCoroutine(Walk());
    }

    private IEnumerator Walk() {
        while (movePoints.Count > 0) {
            Vector2 next = movePoints[0];
            movePoints.RemoveAt(0);
            Turn(next - (Vector2)transform.position);
            // The next tile is looked at as Layer.CanArriveGrid does: an item is walked onto, any
            // other event (door, monster, NPC, store, stair) is triggered from here.
            RaycastHit2D hit = Physics2D.Raycast(next, Vector2.up, 0.1f);
            EventBase target = hit ? hit.collider.GetComponent<EventBase>() : null;
            if (target != null && !(target is EventItem)) {
                target.GoEvent();
                break;
            }
            transform.DOMove(next, stepTime);
            yield return new WaitForSeconds(stepTime);
            if (target != null) {
                target.GoEvent();
            }
        }
        MoveStop();
    }

    private void Turn(Vector2 step) {
        FrameAnimation.FrameAnimationDirection direction;
        if (Mathf.Abs(step.x) > Mathf.Abs(step.y)) {
            direction = step.x > 0 ? FrameAnimation.FrameAnimationDirection.right : FrameAnimation.FrameAnimationDirection.left;
        } else {
            direction = step.y > 0 ? FrameAnimation.FrameAnimationDirection.up : FrameAnimation.FrameAnimationDirection.down;
        }
        GetComponent<FrameAnimation>().Move(direction);
    }

    /// <summary>
    /// Needs nothing set in Start, so it also works on the prefab asset.
    /// </summary>
    public void MoveStop() {
        GetComponent<FrameAnimation>().MoveStop();
    }

    public void ClearMovePoints() {
        movePoints.Clear();
    }
}
