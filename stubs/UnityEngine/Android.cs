// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: only the package-manager calls that AppInfo makes (headless engine stand-in).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        // The package an intent launches.
        readonly string packageName;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            packageName = args.Length > 0 ? args[0] as string : null;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        /// <summary>
        /// getLaunchIntentForPackage gives null unless the package is in env UNITY_INSTALLED_APPS (comma-separated).
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageManager")
            {
                return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
            }
            if (methodName == "getLaunchIntentForPackage")
            {
                string installed = Environment.GetEnvironmentVariable("UNITY_INSTALLED_APPS") ?? string.Empty;
                bool isInstalled = installed.Split(',').Select(id => id.Trim()).Contains((string)args[0]);
                return isInstalled ? (T)(object)new AndroidJavaObject("android.content.Intent", args[0]) : default(T);
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "startActivity")
            {
                throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
            }
            Debug.Log("startActivity: " + ((AndroidJavaObject)args[0]).packageName);
        }

        // Nothing is held on the Java side here, so there is nothing to release.
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
