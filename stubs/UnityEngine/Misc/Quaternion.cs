// Stand-in for the Unity engine (UnityEngine.Quaternion): a rotation kept as its Euler angles (no rotation math is needed).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { euler = euler };

        public Vector3 eulerAngles => new Vector3(Mathf.Repeat(euler.x, 360f), Mathf.Repeat(euler.y, 360f), Mathf.Repeat(euler.z, 360f));
    }
}
