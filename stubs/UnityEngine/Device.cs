// Stand-in for the phone (SystemInfo, Handheld, AndroidJavaClass/AndroidJavaObject, AndroidJNI):
// the device is not here; these answer for a stand-in device that the host describes and records
// what the game asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string operatingSystem => Host.Device.OperatingSystem;
        public static string deviceModel => Host.Device.Model;
        public static DeviceType deviceType => Host.Device.Type;
        public static string deviceUniqueIdentifier => Host.Device.Id;
    }

    public static class Handheld
    {
        public static void Vibrate() => Host.Device.Vibrations++;
    }

    public class AndroidJavaObject
    {
        internal readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            Host.Device.Calls.Add(className + "." + fieldName);
            object value = fieldName == "currentActivity" ? new AndroidJavaObject("stand-in activity") : null;
            return (T)value;
        }

        /// <summary>The game's own plugin: "run" is recorded, "getDeviceID" gives the device's id.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Host.Device.Calls.Add(className + "." + methodName);
            object value = methodName == "getDeviceID" ? Host.Device.Id : methodName == "run" ? "" : null;
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        static readonly List<string> names = new List<string>();
        static IntPtr Handle(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return new IntPtr(names.IndexOf(name) + 1);
        }
        public static IntPtr FindClass(string name) => Handle(name);
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) => Handle(names[(int)clazz - 1] + "." + name);
        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) =>
            names[(int)fieldID - 1] == "android.os.Build$VERSION.SDK_INT" ? Host.Device.SdkLevel : 0;
    }

    public static partial class Host
    {
        /// <summary>The stand-in device: host settings, and what the game asked of it.</summary>
        public static class Device
        {
            public static string OperatingSystem = "Android OS 5.1 / API-22", Model = "Stand-in Phone", Id = "standin-device-0001";
            public static DeviceType Type = DeviceType.Handheld;
            public static int SdkLevel = 22, Vibrations;
            public static readonly List<string> Calls = new List<string>();
        }
    }
}
