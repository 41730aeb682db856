// Stand-in for the Unity engine (UnityEngine.RectOffset): the padding values of a layout group.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Top;

        public int top
        {
            get { return m_Top; }
            set { m_Top = value; }
        }
    }
}
