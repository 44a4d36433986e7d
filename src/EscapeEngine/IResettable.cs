using System.Linq;
using UnityEngine;

namespace EscapeEngine
{
    public interface IResettable
    {
        void Reset();
    }

    public static class ResettableExtensions
    {
        /// <summary>
        /// The IResettable components on the component's own GameObject.
        /// </summary>
        public static IResettable[] GetIResettableComponents(this Component component)
        {
            return component.GetComponentsInChildren<MonoBehaviour>(true)
                .Where(c => c.gameObject == component.gameObject).OfType<IResettable>().ToArray();
        }

        /// <summary>
        /// The IResettable components on the GameObject and all its children, inactive ones included.
        /// </summary>
        public static IResettable[] GetIResettableComponentsInChildren(this Component component)
        {
            return component.GetComponentsInChildren<MonoBehaviour>(true).OfType<IResettable>().ToArray();
        }
    }
}
