// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). There is no Java here:
// a class name finds the stand-in class of the same full name in stubs/, and calls go to it by name.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly object target;
        readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public void Call(string methodName, params object[] args) => type.GetMethod(methodName).Invoke(target, Unwrap(args));

        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(type.GetMethod(methodName).Invoke(null, Unwrap(args)));

        public T GetStatic<T>(string fieldName) =>
            Wrap<T>(type.GetField(fieldName) is var f && f != null ? f.GetValue(null) : type.GetProperty(fieldName).GetValue(null));

        public void Dispose()
        {
        }

        static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();

        static T Wrap<T>(object value) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, typeof(AndroidJavaClass).Assembly.GetType(className, true))
        {
        }
    }
}
