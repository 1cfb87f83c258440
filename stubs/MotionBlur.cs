// Stand-in for Standard Assets' MotionBlur image effect: it holds blurAmount and draws nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour {
	public float blurAmount;
}
