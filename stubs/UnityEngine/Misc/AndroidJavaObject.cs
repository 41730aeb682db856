// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, AndroidJavaClass): calls reach the C# stand-in of the
// Java class (stubs/Android, found by its Java name) by method name and argument count.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly Type javaClass;
        private readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = Android.JavaClasses.Find(className);
            instance = Activator.CreateInstance(javaClass, Unwrap(args));
        }

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, instance, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => ToCSharp<ReturnType>(Invoke(methodName, instance, args));

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, null, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => ToCSharp<ReturnType>(Invoke(methodName, null, args));

        public FieldType GetStatic<FieldType>(string fieldName) =>
            ToCSharp<FieldType>(javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null));

        private object Invoke(string methodName, object target, object[] args)
        {
            // Overloads with the same argument count are not told apart by type in this stub;
            // Unity picks one by a signature built from the argument types.
            MethodInfo method = javaClass.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            // Unity throws AndroidJavaException here instead.
            if (method == null)
                throw new InvalidOperationException("No Java method " + javaClass.Name + "." + methodName + " with " + args.Length + " arguments");
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, Unwrap(args), null);
        }

        private static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject java ? java.instance : a).ToArray();

        private static T ToCSharp<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null)
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Android.JavaClasses.Find(className), null)
        {
        }
    }
}
