// Stand-in for the Android Java class path: the Java classes the game reaches through AndroidJavaClass, by Java name.
using System;
using System.Collections.Generic;

namespace Android
{
    internal static class JavaClasses
    {
        private static readonly Dictionary<string, Type> byName = new Dictionary<string, Type>
        {
            { "com.garbenix.utils.AdUtils", typeof(AdUtils) },
            { "android.content.Intent", typeof(Intent) },
            { "android.net.Uri", typeof(Uri) },
            { "java.io.File", typeof(JavaFile) },
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
        };

        internal static Type Find(string className) => byName[className];
    }
}
