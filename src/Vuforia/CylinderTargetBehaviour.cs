using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// Scene-visible wrapper around the cylinder target behaviour.
	/// </summary>
	public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
	{
	}
}
