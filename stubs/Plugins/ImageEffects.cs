// Stand-ins for the Standard Assets image effects Vignetting and TwirlEffect: their settings only, nothing drawn.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
	public float chromaticAberration;
}

public class TwirlEffect : MonoBehaviour
{
	public float angle;
}
