/*
 * Lets a player drag a GameplayObject with NGUI press and drag messages, moving it in a
 * camera-facing plane and stopping it at colliders in the masked layers. Start caches the
 * BoxCollider's size scaled by lossyScale and the spacing of sample points along each side.
 * OnPress records the touch ID and builds the drag plane. OnDrag projects the touch onto that
 * plane and turns the movement since the last event into an offset. For each axis that moved, a
 * fan of rays is cast from the side facing the motion, so the object stops at the nearest
 * obstacle. Start must run before a press, because CancelMovement reads the cached transform.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    public class DragComponent : MonoBehaviour
    {
        /// <summary>
        /// Number of intervals each side is split into; the ray loops run from 0 to this value
        /// inclusive, so every side gets nine rays.
        /// </summary>
        private const int _raycastCount = 8;
        /// <summary>
        /// Layer mask passed to every obstacle raycast; only colliders on the layers it selects can
        /// block the drag.
        /// </summary>
        private const int _layerMask = 256;

        /// <summary>
        /// Scales the pointer movement: 1 moves the object as far as the pointer moved in the
        /// plane, 0.5 half as far.
        /// </summary>
        [SerializeField]
        float dragCoef = 1f;

        /// <summary>
        /// Plane through the first touched point, facing the camera; set on press and used to turn
        /// screen positions into world points.
        /// </summary>
        Plane mPlane;
        Vector3 mTargetPos;
        /// <summary>
        /// World point of the previous drag event; the current point minus this, times dragCoef, is
        /// the step.
        /// </summary>
        Vector3 mLastPos;
        int mTouchID;
        /// <summary>
        /// False until the first drag event after a press; that event only seeds mLastPos and
        /// yields a zero offset, so the object does not jump by the distance to a stale point.
        /// </summary>
        bool mStarted;
        bool mPressed;

        /// <summary>
        /// Shrinks the spread of sample points to 98 percent of a side, so the outermost rays start
        /// slightly inside the ends of that side.
        /// </summary>
        float _scaleRaycastBoxColliderSize = 0.98f;
        /// <summary>
        /// Rays start this far inside the box edge and are lengthened by the same amount, which is
        /// then subtracted from the hit distance so the result is measured from the edge.
        /// </summary>
        float _xInternalOffset;
        float _yInternalOffset;
        Vector2 _raycastStep;
        Vector2 _localBoxColliderSize;
        Vector2 _localBoxColliderCenter;

        Transform _transform;
        Vector3 _oldPos;
        GameplayObject _gameplayObject;

        void Start()
        {
            _gameplayObject = GetComponent<GameplayObject>();

            // Assumes the collider is a BoxCollider; any other collider type makes this cast
            // throw.
            var boxCollider = (BoxCollider)GetComponent<Collider>();
            _transform = transform;
            Vector3 worldBoxSize = _transform.TransformPoint(boxCollider.size);
            // Size times lossyScale gives the box width and height in world units, treating the
            // object as unrotated; e.g. size 100 x 50 at scale 0.01 gives 1 x 0.5.
            _localBoxColliderSize = new Vector2(
                boxCollider.size.x * _transform.lossyScale.x,
                boxCollider.size.y * _transform.lossyScale.y
                );
            _localBoxColliderCenter = new Vector2(
                boxCollider.center.x * _transform.lossyScale.x,
                boxCollider.center.y * _transform.lossyScale.y
                );
            // Spacing between sample points; a width of 1 over eight intervals puts rays 0.125
            // apart before the 0.98 shrink.
            _raycastStep.x = _localBoxColliderSize.x / _raycastCount;
            _raycastStep.y = _localBoxColliderSize.y / _raycastCount;
            _oldPos = _transform.position;

            // Ten local units expressed in world units, e.g. 0.1 at scale 0.01.
            _xInternalOffset = 10 * _transform.lossyScale.x;
            _yInternalOffset = 10 * _transform.lossyScale.y;
        }

        /// <summary>
        /// Casts nine rays to the right from points just inside the right edge of the box centred
        /// at startPos, spread along its height, and returns through distance the gap from that
        /// edge to the nearest hit. Because each ray starts _xInternalOffset inside the box, it is
        /// lengthened by that much and the offset is subtracted afterwards; e.g. a hit at 0.35 with
        /// offset 0.1 gives 0.25. With no hit it returns false and distance stays infinite.
        /// </summary>
        bool RightInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            RaycastHit hit;
            float dist = float.PositiveInfinity;

            for (int i = 0; i <= _raycastCount; i++)
            {
                var check = startPos + new Vector3(_localBoxColliderSize.x / 2 - _xInternalOffset, (_raycastStep.y * i - _localBoxColliderSize.y / 2) * _scaleRaycastBoxColliderSize, 0);
                if (PhysicsExtentions.Raycast(_transform, check, Vector3.right, out hit, rayDistance + _xInternalOffset, _layerMask, Color.red))
                {
                    distance = hit.distance;
                    // Keeps the closest hit over all rays.
                    if (dist > distance)
                    {
                        dist = distance;
                    }
                }
            }
            distance = dist - _xInternalOffset;
            return dist != float.PositiveInfinity;
        }

        /// <summary>
        /// Mirror of RightInteract: rays start just inside the left edge and point left.
        /// </summary>
        bool LeftInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            RaycastHit hit;
            float dist = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; i++)
            {
                var check = startPos + new Vector3(-_localBoxColliderSize.x / 2 + _xInternalOffset, (_raycastStep.y * i - _localBoxColliderSize.y / 2) * _scaleRaycastBoxColliderSize, 0);
                if (PhysicsExtentions.Raycast(_transform, check, -Vector3.right, out hit, rayDistance + _xInternalOffset, _layerMask, Color.green))
                {
                    distance = hit.distance;
                    if (dist > distance)
                    {
                        dist = distance;
                    }
                }
            }
            distance = dist - _xInternalOffset;
            return dist != float.PositiveInfinity;
        }

        /// <summary>
        /// Same scheme on the top edge: rays are spread across the width, start _yInternalOffset
        /// below the edge and point up.
        /// </summary>
        bool UpInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            RaycastHit hit;
            float dist = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; i++)
            {
                var check = startPos + new Vector3((_raycastStep.x * i - _localBoxColliderSize.x / 2) * _scaleRaycastBoxColliderSize, _localBoxColliderSize.y / 2 - _yInternalOffset, 0);
                if (PhysicsExtentions.Raycast(_transform, check, Vector3.up, out hit, rayDistance + _yInternalOffset, _layerMask, Color.green))
                {
                    distance = hit.distance;
                    if (dist > distance)
                    {
                        dist = distance;
                    }
                }
            }
            distance = dist - _yInternalOffset;
            return dist != float.PositiveInfinity;
        }

        /// <summary>
        /// Same scheme on the bottom edge, pointing down.
        /// </summary>
        bool DownInteract(Vector3 startPos, float rayDistance, out float distance)
        {
            RaycastHit hit;
            float dist = float.PositiveInfinity;
            for (int i = 0; i <= _raycastCount; i++)
            {
                var check = startPos + new Vector3((_raycastStep.x * i - _localBoxColliderSize.x / 2) * _scaleRaycastBoxColliderSize, -_localBoxColliderSize.y / 2 + _yInternalOffset, 0);
                if (PhysicsExtentions.Raycast(_transform, check, -Vector3.up, out hit, rayDistance + _yInternalOffset, _layerMask, Color.red))
                {
                    distance = hit.distance;
                    if (dist > distance)
                    {
                        dist = distance;
                    }
                }
            }
            distance = dist - _yInternalOffset;
            return dist != float.PositiveInfinity;
        }

        /// <summary>
        /// Clears mStarted so the next drag after re-enabling seeds mLastPos instead of using an
        /// old point.
        /// </summary>
        void OnDisable() { mStarted = false; }

        /// <summary>
        /// Only the first pressing touch starts a drag; while mPressed is set, further presses are
        /// ignored, and a release only ends the drag if it comes from the same touch ID.
        /// </summary>
        void OnPress(bool pressed)
        {
            if (enabled && NGUITools.GetActive(gameObject))
            {
                if (pressed)
                {
                    if (!mPressed)
                    {
                        mTouchID = UICamera.currentTouchID;
                        mPressed = true;
                        mStarted = false;
                        // Stops any running spring tween so it does not move the object while it
                        // is dragged.
                        CancelMovement();
                        CancelSpring();
                        Transform trans = UICamera.currentCamera.transform;
                        // The normal is the camera's back vector and the plane passes through the
                        // touched world point, so later screen rays meet it at the depth where the
                        // drag began.
                        mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (mPressed && mTouchID == UICamera.currentTouchID)
                {
                    mPressed = false;
                }
            }
        }

        /// <summary>
        /// Ignores drags from other touches or while disabled or inactive.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject))
            {
                // Lets NGUI decide from the drag distance whether the release still counts as a
                // click.
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist = 0f;

                // A ray parallel to the plane gives no intersection, and that event moves nothing.
                if (mPlane.Raycast(ray, out dist))
                {
                    Vector3 currentPos = ray.GetPoint(dist);
                    Vector3 offset = (currentPos - mLastPos) * dragCoef;
                    mLastPos = currentPos;
                    if (!mStarted)
                    {
                        mStarted = true;
                        offset = Vector3.zero;
                    }
                    if (offset.x != 0f || offset.y != 0f)
                    {
                        offset = _transform.InverseTransformDirection(offset);
                        offset = _transform.TransformDirection(offset);
                    }
                    // Start of this step; every side check below casts from here.
                    _oldPos = _transform.position;

                    var pos = _transform.position + offset;
                    Vector3 delta2 = pos - _oldPos;

                    // Each axis is checked on its own from the old position. For a move to the
                    // right, rays 10 percent longer than the step look for obstacles; on a hit the
                    // object is placed that gap from where it was. E.g. from x=2 moving +0.5 with
                    // an obstacle 0.3 past the right edge, the rays reach 0.55 plus the offset and
                    // pos.x becomes 2.3.
                    pos.x = (delta2.x > 0 && RightInteract(_oldPos, Mathf.Abs(delta2.x * 1.1f), out dist) ? _oldPos.x + dist : pos.x);
                    pos.x = (delta2.x < 0 && LeftInteract(_oldPos, Mathf.Abs(delta2.x * 1.1f), out dist) ? _oldPos.x - dist : pos.x);
                    // Vertical checks use exactly the step length, without the extra 10 percent.
                    pos.y = (delta2.y > 0 && UpInteract(_oldPos, Mathf.Abs(delta2.y), out dist) ? _oldPos.y + dist : pos.y);
                    pos.y = (delta2.y < 0 && DownInteract(_oldPos, Mathf.Abs(delta2.y), out dist) ? _oldPos.y - dist : pos.y);
                    _gameplayObject.GlobalPosition = pos;
                }
            }
        }

        void Move(Vector3 worldDelta) { _transform.position += worldDelta; }

        /// <summary>
        /// Needs _transform, which Start caches.
        /// </summary>
        public void CancelMovement() { mTargetPos = _transform.position; }
        /// <summary>
        /// Turns off a SpringPosition on this object, if there is one.
        /// </summary>
        public void CancelSpring()
        {
            SpringPosition sp = transform.GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }
    }
}
