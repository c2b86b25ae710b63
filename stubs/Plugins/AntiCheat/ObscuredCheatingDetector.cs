// Stand-in for Code Stage Anti-Cheat Toolkit's ObscuredCheatingDetector: keeps the callback and never detects anything on its own.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action detectionCallback;

        public static bool IsRunning { get { return detectionCallback != null; } }

        public static void StartDetection(Action callback)
        {
            detectionCallback = callback;
        }

        public static void StopDetection()
        {
            detectionCallback = null;
        }

        public static void Dispose()
        {
            detectionCallback = null;
        }

        /// <summary>Test hook: reports a detection to the running callback, as the toolkit does once (detection then stops).</summary>
        public static void RaiseCheatingDetected()
        {
            Action callback = detectionCallback;
            detectionCallback = null;
            if (callback != null) callback();
        }
    }
}
