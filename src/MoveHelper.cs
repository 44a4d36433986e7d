/*
 * Moves this GameObject in a straight line from one point to another over a given time, stepping
 * in Update, and runs an optional callback on arrival.
 */
using UnityEngine;
using System;

public class MoveHelper : MonoBehaviour
{
    private Vector3 startPosition;
    private Vector3 finishPosition;

    private Vector3 currentPosition;

    private float timeInterval;
    private float moveTime;

    private float deltaTime;
    private float deltaStep;

    private bool isAnimation;

    private Action resultAction;

    /// <summary>
    /// Restarts any running animation; the object jumps to from on the next Update.
    /// </summary>
    public void StartMoveAnimation(Vector3 from, Vector3 to, float time, Action actionAfterMoving = null)
    {
        startPosition = from;
        finishPosition = to;

        currentPosition = from;

        timeInterval = time;
        moveTime = time;

        resultAction = actionAfterMoving;

        isAnimation = true;
    }

    private void Update()
    {
        if (!isAnimation)
            return;

        deltaTime = Time.deltaTime;

        moveTime -= deltaTime;

        if (currentPosition.x != finishPosition.x)
        {
            // Each frame adds this frame's share of the whole distance; e.g. 4 units over 2 s at
            // 0.5 s per frame adds 1 per frame.
            deltaStep = (finishPosition.x - startPosition.x)*(deltaTime/timeInterval);
            currentPosition.x += deltaStep;
        }

        if (currentPosition.y != finishPosition.y)
        {
            deltaStep = (finishPosition.y - startPosition.y) * (deltaTime / timeInterval);
            currentPosition.y += deltaStep;
        }

        if (currentPosition.z != finishPosition.z)
        {
            deltaStep = (finishPosition.z - startPosition.z) * (deltaTime / timeInterval);
            currentPosition.z += deltaStep;
        }

        // When time runs out, the position snaps to the end point, which absorbs any overshoot or
        // shortfall from uneven frame times. The callback runs before this frame's position is
        // applied.
        if (moveTime <= 0.0f)
        {
            isAnimation = false;
            currentPosition = finishPosition;

            if (resultAction != null)
            {
                resultAction();
            }
        }

        gameObject.transform.position = currentPosition;
    }
} 
