// Plain stand-ins for two bought assets, the vehicle physics and cameras (RCC_*, SmoothFollow1), and
// the UI animation kit (GA_FREE_Demo02): only the members that the scripts use, no physics or
// animation.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public static bool Check;
    public float speed;
    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
}

public class RCC_Camera : MonoBehaviour
{
    public bool nightHeight;

    public void Cameraheight_Night()
    {
        nightHeight = true;
    }

    public void Cameraheight_Day()
    {
        nightHeight = false;
    }
}

public class RCC_Light : MonoBehaviour
{
}

public class SmoothFollow1 : MonoBehaviour
{
}

public class GA_FREE_Demo02 : MonoBehaviour
{
    // Brings its panel, which waits above the screen, onto the screen.
    public void OnButton_UpperEdge1()
    {
        transform.position = Vector3.zero;
    }
}
