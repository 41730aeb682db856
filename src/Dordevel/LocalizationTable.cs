using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// A text table in Resources/Texts: one "key=text" line per entry.
    /// </summary>
    public class LocalizationTable : ScriptableObject
    {
        public string[] Lines;
    }
}
