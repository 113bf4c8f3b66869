// Stand-ins for the camera image effects (a renderer): Behaviours that hold the fields the game
// sets; nothing is drawn.
using UnityEngine;

public class CameraFilterPack_TV_BrokenGlass : MonoBehaviour
{
	public float Broken_Big;
}

public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour
{
	public float Intensity;
}

public class CameraFilterPack_Blizzard : MonoBehaviour
{
}

public class CameraFilterPack_Blur_Bloom : MonoBehaviour
{
}

public class EdgeDetectEffect : MonoBehaviour
{
}
