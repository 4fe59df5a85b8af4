using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// This component creates a mesh for a quad.
	/// If it is a 2D camera it will center the quad around the camera and size it
	/// to just fit inside the near clipping plane, so it will always be visible.
	/// If it is not a 2D camera it will scale the quad to fit into the view frustum
	/// and so can be used as the video/augmentation background.
	/// </summary>
	public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
	{
	}
} // namespace Vuforia
