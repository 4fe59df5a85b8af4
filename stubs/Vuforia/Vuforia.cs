// Stand-in for the Vuforia library (see README): the abstract behaviours that src/Vuforia's scene
// wrappers derive from, cloud recognition that hands a search result to its handlers when the host
// says the camera sees a target, and tracking that tells its handlers when the target is found or lost.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
    {
        public string AccessKey;
        public string SecretKey;
        [SerializeField] bool m_CloudRecoEnabled = true;
        readonly List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();

        public bool CloudRecoEnabled { get { return m_CloudRecoEnabled; } set { m_CloudRecoEnabled = value; } }

        public void RegisterEventHandler(ICloudRecoEventHandler handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        // The host's call: the camera sees the target. Recognition needs to be on, with both keys set.
        public bool CameraSees(string targetId)
        {
            if (!isActiveAndEnabled || !CloudRecoEnabled || string.IsNullOrEmpty(AccessKey) || string.IsNullOrEmpty(SecretKey)) return false;
            var result = new TargetFinder.TargetSearchResult { TargetName = targetId, UniqueTargetId = targetId };
            foreach (ICloudRecoEventHandler handler in handlers.ToArray()) handler.OnNewSearchResult(result);
            return true;
        }
    }

    public interface ICloudRecoEventHandler
    {
        void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
    }

    public abstract class TargetFinder
    {
        public struct TargetSearchResult
        {
            public string TargetName;
            public string UniqueTargetId;
        }
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            if (!handlers.Contains(trackableEventHandler)) handlers.Add(trackableEventHandler);
        }

        // The host's call: the target entered (TRACKED) or left (NOT_FOUND) the camera view.
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                if (!(handler is Object) || (Object)handler != null) handler.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour { }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
}
