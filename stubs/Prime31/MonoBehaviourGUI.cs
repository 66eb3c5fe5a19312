// Plain stand-in for Prime31's MonoBehaviourGUI, the base of its demo GUI scenes.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour { }
}
