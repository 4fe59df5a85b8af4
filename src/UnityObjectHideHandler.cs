/*
 * Each frame, after Update, turns the renderers of a 3D augmentation and its children on while the
 * content manager reports tracking, and off otherwise.
 */
using UnityEngine;

public class UnityObjectHideHandler : MonoBehaviour
{
    public enum eMediaType
    {
        None,
        Video,
        Object3D,
    }

    public eMediaType CurrentMediaType;
    public GameObject AgumentationObject;
    public bool IsTargetFound;
    public ArAppContentManager arAppContentManager;
    public bool SetActiveObject = true;
    private void LateUpdate()
    {
        if (AgumentationObject != null)
        {
            if (CurrentMediaType == eMediaType.Object3D)
            {
                // Searches this component's own object and its children; the media controller adds
                // it to the model itself, so this covers the whole model.
                Component[] c = GetComponentsInChildren(typeof(Renderer));
                foreach (Renderer r in c)
                {
                    r.enabled = arAppContentManager.IsTracking;
                    Debug.Log(r.name);
                }
            }
            else if (CurrentMediaType == eMediaType.Video)
            {

            }
        }
    }

}
