/*
 * Rotates a gameplay object by dragging around it. A press records the starting rotation. Each
 * drag step measures the pointer's angle around the object and adds the change times rotateCoef to
 * an accumulated delta. It then sets Rotation to the start value plus the whole part of that
 * delta.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [RequireComponent(typeof(GameplayObject))]
    public class RotateComponent : MonoBehaviour
    {
        #region Unity Methods
        private void Start()
        {
            _gameplayObject = GetComponent<GameplayObject>();
            // Needs a scene GameObject named "Camera" with a Camera component when Start runs.
            camera = GameObject.Find("Camera").gameObject.GetComponent<Camera>();
            _transform = transform;
        }        
        #endregion

        #region Public Methods
        /// <summary>
        /// Start the drag motion.
        /// </summary>
        private void OnPress(bool pressed)
        {
            if (enabled && NGUITools.GetActive(gameObject))
            {
                if (pressed)
                {
                    if (!mPressed)
                    {
                        // Prepare to start
                        _startRotation = _gameplayObject.Rotation;
                        _startDeltaRotation = 0;
                        // float.MaxValue marks that no pointer angle has been seen yet in this
                        // press.
                        _oldRot_z = float.MaxValue;
                        // Prepare for touch-based dragging
                        mTouchID = UICamera.currentTouchID;

                        mPressed = true;

                        // Create the plane to drag along
                        
                        Transform trans = UICamera.currentCamera.transform;
                        mPlane = new Plane(trans.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (mPressed && mTouchID == UICamera.currentTouchID)
                {
                    mPressed = false;
                }
            }
        }
        private void OnDrag(Vector2 delta)
        {
            if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject))
            {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist = 0f;
                if (mPlane.Raycast(ray, out dist))
                {
                    // Uses the mouse position and this camera, not the touch position, to find the
                    // pointer's direction from the object.
                    Vector3 lhs = camera.ScreenToWorldPoint(Input.mousePosition) - _transform.position;
                    lhs.Normalize();

                    //В градусах
                    float rot_z = Mathf.Atan2(lhs.y,lhs.x)*Mathf.Rad2Deg;


                    // On the first step the previous angle equals the current one, so the step
                    // adds nothing.
                    if (_oldRot_z == float.MaxValue)
                    {
                        _oldRot_z = rot_z;
                    }

                    // When the two angles have opposite signs, the previous one is negated, so the
                    // difference is taken between same-signed angles. For example, 20 then 30
                    // degrees with rotateCoef 1 adds 10.
                    _oldRot_z *= Mathf.Sign(_oldRot_z) * Mathf.Sign(rot_z);
                    _startDeltaRotation += (rot_z - _oldRot_z) * rotateCoef;

                    // The cast truncates the accumulated delta toward zero, so 2.7 degrees gives a
                    // rotation of start + 2.
                    int newRotation = _startRotation + (int)_startDeltaRotation;
                    _gameplayObject.Rotation = newRotation;
                    _oldRot_z = rot_z;
                }
            }      
        }
        #endregion

        #region Private

        private Transform _transform;
        private Camera camera;
        /// <summary>
        /// Multiplier on each change of pointer angle; a value of 2 turns the object twice as fast
        /// as the pointer.
        /// </summary>
        [SerializeField]
        private float rotateCoef = 1;

        private GameplayObject _gameplayObject;
        private int _startRotation;
        //Накопленный угол поворота объекта
        //При первом прикосновении к объекту обнуляется
        private float _startDeltaRotation;
        //Прежний угол наклона курсора относительно объекта
        //Задается, как специальная системная переменная
        private float _oldRot_z;

        private Plane mPlane;
        private Vector3 mTargetPos;
        private Vector3 mLastPos;
        private int mTouchID;
        private bool mPressed;
        #endregion

    }
}
