using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Marks an object that passes touches through; GOID names it "[TouchTonnel]".
    /// </summary>
    public class TouchTonnelObject : MonoBehaviour
    {
    }
}
