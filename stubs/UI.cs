// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the state that the
// scripts set; a click is onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Holds only listeners added with AddListener; Unity's persistent, inspector-set calls are
        /// not kept.
        /// </summary>
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class RawImage : Behaviour
    {
        public Texture texture;
    }
    public class Text : Behaviour
    {
        public string text;
    }
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        [System.Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}
