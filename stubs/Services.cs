// Stand-ins for the engine's UI widgets, its analytics and ads services, and the two namespaces that
// carselection imports but does not use. The services only log what they were asked to do.
using System;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;

        // Kept within the slider's default range, 0 to 1.
        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Debug.Log("analytics event: " + customEventName);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("ad shown");
        }
    }
}

namespace UnityEngine.SceneManagement
{
}

namespace GoogleMobileAds.Api
{
}
