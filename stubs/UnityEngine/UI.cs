// Stand-in for the Unity engine (see README): uGUI controls, UnityEvent with the persistent calls that
// a scene wires (copied and re-pointed by Instantiate), pointer events and EventTrigger, and the
// SceneManagement entry point.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the scene: a method of a target object, by name, with an optional fixed argument.
    [Serializable]
    public class PersistentCall
    {
        /// <summary>
        /// Only an Object argument can be stored here, while Unity's persistent calls can also
        /// carry a fixed int, float, string or bool.
        /// </summary>
        public Object target;
        public string methodName;
        public Object objectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, objectArgument = argument });
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo[] methods = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == call.methodName).ToArray();
                object[] args = null;
                MethodInfo method = null;
                if (call.objectArgument != null)
                {
                    method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(call.objectArgument));
                    args = new object[] { call.objectArgument };
                }
                else if (hasDynamic && (method = methods.FirstOrDefault(m => m.GetParameters().Length == 1)) != null)
                    args = new[] { dynamicArgument };
                else
                    method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Player.Report(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>
    /// Only four pointer event types exist here, with the numbers Unity gives them; Unity's enum
    /// has more, such as PointerClick, Drag and Scroll.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3 }

    // Lets a scene wire pointer events of its object to methods.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is replaced and awoken before this call returns, whereas Unity's
        /// SceneManager.LoadScene finishes loading on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Player.LoadScene(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Max(0, Math.Min(1, value)); } }
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        // A press reaches onClick only on an active, enabled, interactable button.
        public void OnPointerClick(PointerEventData eventData)
        {
            // Button implements no pointer interface here and EventTriggerType has no
            // PointerClick, so Player.SendPointer never reaches this method; in Unity the event
            // system calls it through IPointerClickHandler, and only for a left-button press.
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }

    public class InputField : MonoBehaviour
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] Text m_TextComponent;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) m_Text = m_Text.Substring(0, m_CharacterLimit);
                if (m_TextComponent != null) m_TextComponent.text = m_Text;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get { return m_Value; } set { m_Value = Math.Max(m_MinValue, Math.Min(m_MaxValue, value)); } }
    }
}
