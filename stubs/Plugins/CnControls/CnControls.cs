// Stand-in for CN Controls (namespace CnControls): virtual axes registered by on-screen joysticks, read through CnInputManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CnControls
{
    public class VirtualAxis
    {
        public string Name { get; private set; }
        public float Value { get; set; }

        public VirtualAxis(string name) { Name = name; }
    }

    public static class CnInputManager
    {
        static readonly Dictionary<string, List<VirtualAxis>> axes = new Dictionary<string, List<VirtualAxis>>();

        /// <summary>The value of the last registered virtual axis of that name that is not zero, or 0.</summary>
        public static float GetAxis(string axisName)
        {
            List<VirtualAxis> list;
            if (!axes.TryGetValue(axisName, out list)) return 0f;
            for (int i = list.Count - 1; i >= 0; i--)
                if (list[i].Value != 0f) return list[i].Value;
            return 0f;
        }

        public static void RegisterVirtualAxis(VirtualAxis virtualAxis)
        {
            List<VirtualAxis> list;
            if (!axes.TryGetValue(virtualAxis.Name, out list)) axes[virtualAxis.Name] = list = new List<VirtualAxis>();
            if (!list.Contains(virtualAxis)) list.Add(virtualAxis);
        }

        public static void UnregisterVirtualAxis(VirtualAxis virtualAxis)
        {
            List<VirtualAxis> list;
            if (axes.TryGetValue(virtualAxis.Name, out list)) list.Remove(virtualAxis);
        }
    }

    /// <summary>An on-screen joystick; its axes (values -1..1) are registered with CnInputManager while it is enabled.</summary>
    public class SimpleJoystick : MonoBehaviour
    {
        public float MovementRange = 50f;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public bool MoveBase = true;
        public Image JoystickBase;
        public Image Stick;

        VirtualAxis horizontalAxis;
        VirtualAxis verticalAxis;

        /// <summary>
        /// Nothing here sets these values from touches; the CN Controls SimpleJoystick moves the
        /// stick and sets both axes from pointer drag events, so here they change only when code
        /// assigns Value.
        /// </summary>
        public VirtualAxis HorizontalAxis { get { return horizontalAxis ?? (horizontalAxis = new VirtualAxis(HorizontalAxisName)); } }
        public VirtualAxis VerticalAxis { get { return verticalAxis ?? (verticalAxis = new VirtualAxis(VerticalAxisName)); } }

        void OnEnable()
        {
            CnInputManager.RegisterVirtualAxis(HorizontalAxis);
            CnInputManager.RegisterVirtualAxis(VerticalAxis);
        }

        void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis(HorizontalAxis);
            CnInputManager.UnregisterVirtualAxis(VerticalAxis);
        }

        public void ResetAxis()
        {
            HorizontalAxis.Value = 0f;
            VerticalAxis.Value = 0f;
        }

        public void Hide(bool isHidden)
        {
            if (JoystickBase != null) JoystickBase.gameObject.SetActive(!isHidden);
            if (Stick != null) Stick.gameObject.SetActive(!isHidden);
        }
    }
}
