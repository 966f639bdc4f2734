// Stand-in for Unity's UI (namespace UnityEngine.UI): only the members that the game and the start call.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
    public class Text : Behaviour { public string text = ""; }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls = delegate { };
            public void AddListener(Action call) { calls += call; }
            public void Invoke() { calls(); }
        }
    }
}
