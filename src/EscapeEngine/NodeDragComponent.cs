/*
 * Drags a gameplay object along the edge between two nodes held by its nTransform. A press builds
 * a camera-facing drag plane. Each drag step turns pointer movement into a world offset, picks a
 * target node when the object sits fixed on a node, and passes the offset to Move, which shifts
 * Position along the edge. After release, LateUpdate keeps moving it with built-up momentum,
 * damped near either end, and scroll input feeds momentum too.
 */
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent( typeof( nTransform ) )]
    [RequireComponent( typeof( GameplayObject ) )]
    public class NodeDragComponent : MonoBehaviour
    {
        #region Restricted

        /// <summary>
        /// Method to move an object.
        /// </summary>
        private void Move( Vector3 worldDelta )
        {
            // Only an object in transit between two nodes can move.
            if(_nTransform.State != nTransform.nTransformState.Transit)
                return;
            
            // This vector points from Node2 toward Node1. A delta at 90 degrees or more from it
            // heads toward Node2 and raises Position, while a smaller angle lowers Position. A
            // drag straight toward Node2 gives 180 degrees and adds its full length.
            Vector3 node1Node2 = _nTransform.Node1.transform.position - _nTransform.Node2.transform.position;

            float angle = Vector3.Angle( worldDelta, node1Node2);
            
            if (angle >= 90 && angle <= 270)
            {
                _nTransform.Position += worldDelta.magnitude;
            }
            else
            {
                _nTransform.Position -= worldDelta.magnitude;
            }
            #endregion

        }
        #region Unity Methods
        private void Awake()
        {
            _transform = transform;
            _nTransform = GetComponent<nTransform>();
        }

        private void OnEnable()
        {
            // A serialized scroll factor is turned into scrollMomentum once, scaled by the drag
            // scale, and then cleared so the conversion does not repeat on the next enable.
            if (scrollWheelFactor != 0f)
            {
                scrollMomentum = scale * scrollWheelFactor;
                scrollWheelFactor = 0f;
            }    
        }

        private void OnDisable()
        {
            mStarted = false;
        }
        #endregion

        #region EventHandlers

        private void OnPress(bool pressed)
        {
            if(_nTransform.State == nTransform.nTransformState.None)
                return;
            
            if (enabled && NGUITools.GetActive(gameObject) && _transform != null)
            {
                if (pressed)
                {
                    // Only the first touch is tracked; a second press while one is held is
                    // ignored.
                    if (!mPressed)
                    {
                        mTouchID = UICamera.currentTouchID;

                        mPressed = true;
                        mStarted = false;

                        // Stops leftover momentum and any SpringPosition, so the object does not
                        // keep moving under the finger.
                        CancelMovement();
                        CancelSpring();

                        // Create the plane to drag along
                        Transform trans = UICamera.currentCamera.transform;
                        // The plane faces the camera and passes through the touched point, so
                        // pointer rays can be turned into world positions on it.
                        mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (mPressed && mTouchID == UICamera.currentTouchID)
                {
                    // A release counts only for the touch that started the press.
                    mPressed = false;
                }
            }
        }

        /// <summary>
        /// Drag the object along the plane.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if(_nTransform.State == nTransform.nTransformState.None)
                return;
            
            if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject) && _transform != null) // Если попытка перемещенния
            {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist = 0f;

                if (mPlane.Raycast(ray, out dist))
                {
                    Vector3 currentPos = ray.GetPoint(dist);
                    Vector3 offset = currentPos - mLastPos;
                    mLastPos = currentPos;
                    // mLastPos still holds the previous drag's point, so the first step is zeroed
                    // instead of producing a jump.
                    if (!mStarted)
                    {
                        mStarted = true;
                        offset = Vector3.zero;
                    }

                    if (offset.x != 0f || offset.y != 0f)
                    {
                        // The offset is scaled per axis in local space and turned back to world
                        // space; the default scale of (1, 1, 0) drops local depth movement.
                        offset = _transform.InverseTransformDirection(offset);
                        offset.Scale(scale);
                        offset = _transform.TransformDirection(offset);
                    }

                    // Adjust the momentum
                    if (dragEffect != DragEffect.None)
                        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f); //0 - .99 range

                    Vector3 position = _transform.localPosition;

                    // A fixed object first chooses where to go. The Free related node whose
                    // direction from the current node makes the smallest angle with the offset
                    // becomes Node2, and the current node becomes Node1. The state then switches
                    // to Transit so that Move accepts the offset.
                    if (_nTransform.State == nTransform.nTransformState.Fixed)
                    {
                        Node targetNode = null;
                        float deltaAngle = float.MaxValue;

                        foreach (var node in _nTransform.CurrentNode.RelatedNodes)
                        {
                            if (node != null && node.State == Node.NodeState.Free)
                            {
                                Vector3 node1Node2 = node.transform.position - _nTransform.CurrentNode.transform.position;

                                float angle = Vector3.Angle(offset, node1Node2);

                                if (deltaAngle > angle)
                                {
                                    deltaAngle = angle;
                                    targetNode = node;
                                }

                            }
                        }

                        _nTransform.Node1 = _nTransform.CurrentNode;
                        _nTransform.Node2 = targetNode;
                        _nTransform.State = nTransform.nTransformState.Transit;
                    }

                    Move(offset);
                } // if (mPlane.Raycast(ray, out dist))
            } // if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject) && _transform != null)
        }
        #endregion

        #region Restricted

        /// <summary>
        /// Apply the dragging momentum.
        /// </summary>
        private void LateUpdate()
        {
            // Nothing to do until Awake has cached the transform.
            if (_transform == null)
                return;

            float delta = RealTime.deltaTime;

            // Fade out the scroll momentum
            mMomentum -= mScroll;
            // Scroll input is subtracted from momentum each frame while mScroll springs back to
            // zero at strength 20, so one scroll tick spreads over several frames.
            mScroll = NGUIMath.SpringLerp(mScroll, Vector3.zero, 20f, delta);

            if (!mPressed)
            {
                if (mMomentum.magnitude  < 1e-4f)
				{
                    return;
				}

                // Each drag step adds 0.67 × 0.01 × momentumAmount of its offset to mMomentum,
                // about 0.23 at the default 35. Well inside the edge, with RelativePosition
                // between 0.001 and 0.999, the whole momentum is applied each frame. At either
                // end, only the spring-dampened share is applied.
                if (_nTransform.RelativePosition > 1e-3f && _nTransform.RelativePosition < 1 - 1e-3f)
                {
                    Move( mMomentum );
				}
                else
                {
                    Move(NGUIMath.SpringDampen(ref mMomentum, 9f, delta ) );
                }
            }
            else
            {
                mTargetPos = _transform != null ? _transform.position : Vector3.zero;
            }

            // At either end, momentum is damped once more, so it decays faster there.
            if (_nTransform.RelativePosition <= 1e-3f || _nTransform.RelativePosition >= 1 - 1e-3f)
            {
                NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
            }
        }


        #endregion

        #region Private
        /// <summary>
        /// Consumed by OnEnable, which turns it into scrollMomentum and resets it.
        /// </summary>
        [SerializeField]
		[HideInInspector]
		private float scrollWheelFactor;

        private Vector3 mMomentum = Vector3.zero;
        private Vector3 mScroll = Vector3.zero;
        private Plane mPlane;
        private Vector3 mTargetPos;
        private Vector3 mLastPos;
        private Bounds mBounds;
        private int mTouchID;
        private bool mStarted;
        private bool mPressed;
        

        #endregion

        private Transform _transform;


        private nTransform _nTransform;
        #region Unity Methods
        #endregion

        #region public

        /// <summary>
        /// Per-axis strength of one scroll step, multiplied by the scroll delta and 0.05.
        /// </summary>
        public Vector3 scrollMomentum = new Vector3(0.1f, 0.1f);
        public DragEffect dragEffect = DragEffect.MomentumAndSpring;
        public float momentumAmount = 35f;

        /// <summary>
        /// Per-axis factor applied to drag offsets in local space; also exposed as dragMovement.
        /// </summary>
        [SerializeField]
        protected Vector3 scale = new Vector3(1f, 1f, 0f);

        public Vector3 dragMovement
        {
            get { return scale; }
            set { scale = value; }
        }
        #endregion

        #region Public Methods 
        /// <summary>
        /// Cancel all movement and hit the target position dead-center, ending in a stationary object.
        /// </summary>
        public void CancelMovement()
        {
            mTargetPos = _transform != null ? _transform.position : Vector3.zero;
            mMomentum = Vector3.zero;
            mScroll = Vector3.zero;
        }

        public void CancelSpring()
        {
            SpringPosition sp = GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
        }

        /// <summary>
        /// Scroll the object by the specified amount.
        /// </summary>
        private void OnScroll(float delta)
        {
            // Acts only while enabled and active. A scroll delta of 1 with the default
            // scrollMomentum subtracts (0.005, 0.005, 0) from mScroll, which LateUpdate then adds
            // to momentum.
            if (enabled && NGUITools.GetActive(gameObject))
            {
                // Fade out the scroll momentum
                mScroll -= scrollMomentum * (delta * 0.05f);
            }
        }

        #endregion

        #region Enums
        /// <summary>
        /// Type of effect to apply when the user drags the object around.
        /// </summary>
        public enum DragEffect
        {
            /// <summary>
            /// Completely stopped
            /// </summary>
            None,
            /// <summary>
            /// Dragged object will carry some of its momentum when the drag finishes
            /// </summary>
            Momentum,
            /// <summary>
            /// Same as Momentum, yet has a spring effect for movement to be constrained
            /// </summary>
            MomentumAndSpring,
        }

        #endregion

    }
}
