// Stand-in for Unity's UI, event and video modules, not the engine: the widgets hold their state,
// and a tap (OnPointerClick) acts as Unity's input does.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Button and Toggle answer a tap only while Tappable holds: the object is active in the
    /// hierarchy, the component is enabled and interactable is set.
    /// </summary>
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        protected bool Tappable => gameObject.activeInHierarchy && enabled && interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) { if (Tappable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// Assigning isOn directly fires nothing here, unlike Unity's Toggle, whose isOn setter
        /// notifies listeners. Only a tap raises onValueChanged.
        /// </summary>
        public bool isOn;
        public event Action<bool> onValueChanged;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!Tappable) return;
            isOn = !isOn;
            onValueChanged?.Invoke(isOn);
        }
    }

    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public Sprite sprite; }
    public class RawImage : Behaviour { }
    public class Scrollbar : Behaviour { public float size; }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoPlayer : Behaviour
    {
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public bool playOnAwake = true, waitForFirstFrame = true, isLooping, isPlaying;
        public string url;
        public void Play() => isPlaying = true;
    }
}
