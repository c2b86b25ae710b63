using UnityEngine;

namespace ComScore
{
    /// <summary>
    /// Wraps the native VCE (validated campaign essentials) object of the SDK.
    /// </summary>
    public class VCE
    {
        private static string className = "com.comscore.Vce";
        private static AndroidJavaClass javaClass;
        private AndroidJavaObject instance;

        private VCE(AndroidJavaObject vce)
        {
            instance = vce;
        }

        private static AndroidJavaClass JavaClass
        {
            get
            {
                if (javaClass == null)
                    javaClass = new AndroidJavaClass(className);
                return javaClass;
            }
        }

        public AndroidJavaObject JavaInstance
        {
            get { return instance; }
        }

        /// <summary>
        /// Each read is a JNI call.
        /// </summary>
        public static string SDKVersion
        {
            get { return JavaClass.CallStatic<string>("getVersion"); }
        }

        /// <summary>
        /// Every call makes a new wrapper around the SDK's one shared native object.
        /// </summary>
        public static VCE SharedInstance()
        {
            return new VCE(JavaClass.CallStatic<AndroidJavaObject>("getSharedInstance"));
        }
    }
}
