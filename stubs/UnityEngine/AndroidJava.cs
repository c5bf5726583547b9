// Stand-in for UnityEngine's bridge to Java on Android: the device side. No Java runs and the
// plug-ins are not rebuilt; every construction and call is recorded (class, method, arguments).
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The class name and constructor arguments, or where the object was read from.
        private readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className + Arguments(args);
            EngineHost.Record("Android new " + javaName);
        }

        internal AndroidJavaObject(bool handle, string javaName)
        {
            this.javaName = javaName;
        }

        public void Call(string methodName, params object[] args)
        {
            EngineHost.Record("Android " + javaName + "." + methodName + Arguments(args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            EngineHost.Record("Android " + javaName + "." + methodName + Arguments(args));
        }

        // A static field (only object fields are read) reads as a new object standing for it.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(true, javaName + "." + fieldName);
        }

        public void Dispose()
        {
        }

        private static string Arguments(object[] args)
        {
            return "(" + string.Join(", ", args.Select(Describe)) + ")";
        }

        private static string Describe(object arg)
        {
            if (arg is string)
            {
                return "\"" + arg + "\"";
            }
            if (arg is AndroidJavaObject)
            {
                return ((AndroidJavaObject)arg).javaName;
            }
            if (arg is Array)
            {
                return "[" + string.Join(", ", ((Array)arg).Cast<object>().Select(Describe)) + "]";
            }
            return arg == null ? "null" : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className)
        {
        }
    }
}
