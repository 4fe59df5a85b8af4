using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// Scene-visible wrapper around the cloud recognition behaviour.
	/// </summary>
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
	{
	}
}
