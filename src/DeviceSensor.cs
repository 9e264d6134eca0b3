/*
 * Wraps one Java sensor object held in a static field: Initialize creates it, the tracking and
 * attitude calls forward to it, and Terminate releases it, so every call other than Terminate
 * needs Initialize first.
 */
using UnityEngine;

namespace Briletro
{
    public static class DeviceSensor
    {
        private const string JavaClassName = "com.garnorex.unity.UnityDeviceSensor";
        private static AndroidJavaObject _sensor;

        public static void Initialize()
        {
            _sensor = new AndroidJavaObject(JavaClassName);
        }

        public static void Terminate()
        {
            // A repeated Terminate finds the field null and does nothing.
            if (_sensor != null) {
                _sensor.Dispose();
                _sensor = null;
            }
        }

        public static void StartTracking()
        {
            _sensor.Call("startTracking");
        }

        public static void StopTracking()
        {
            _sensor.Call("stopTracking");
        }

        public static void GetAttitudeMatrix(ref Matrix4x4 mat)
        {
            // The Java array is copied into the caller's matrix by ConvertFromArray.
            float[] array = _sensor.Call<float[]>("getAttitudeMatrix");
            Matrix4x4Extension.ConvertFromArray(ref mat, array);
        }

        public static void InitAttitude()
        {
            _sensor.Call("initAttitude");
        }
    }
}
