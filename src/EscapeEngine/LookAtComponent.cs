/*
 * Each frame, turns the GameplayObject to point at rotateTarget in the XY plane, and does nothing
 * while no target is set.
 */
namespace EscapeEngine
{
    using UnityEngine;

    [RequireComponent(typeof(GameplayObject))]
    public class LookAtComponent : MonoBehaviour
    {
        public Transform rotateTarget;

        Plane mPlane;

        Transform _transform;

        GameplayObject _gameplayObject;

        // Use this for initialization
        void Start()
        {
            _transform = transform;

            _gameplayObject = GetComponent<GameplayObject>();
        }

        // Update is called once per frame
        void Update()
        {
            if (rotateTarget != null)
            {
                var dir = rotateTarget.position - _transform.position;
                var angle = Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg;
                // Atan2 gives the angle from +X; subtracting 90 means a target straight above (90
                // degrees) gives rotation 0. The cast truncates to whole degrees.
                _gameplayObject.Rotation = (int)(angle - 90.0f);
            }
        }
    }
} // namespace EscapeEngine
