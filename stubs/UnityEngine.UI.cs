// Stand-in for Unity's UI module (UnityEngine.UI): the members the game's scripts and the example call.
using System;
using UnityEngine;

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Behaviour { }

    public class Button : Behaviour {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        // What the scene wires to the button's click.
        public class ButtonClickedEvent {
            Action listeners = () => { };
            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { listeners(); }
        }
    }
}
