// Stands in for Unity's engine: the UI components, UnityEvent and the EventSystem, as plain property bags.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine {
    public class RectOffset {
        public int left, right, top, bottom;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveAllListeners() => calls.Clear();

        public void Invoke() {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
        /// <summary>
        /// Always a ready instance in this stub; in Unity this is null until an EventSystem is
        /// active.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; internal set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Networking {
    public static class UnityWebRequest { }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => go?.tf as RectTransform;
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic {
        public Texture texture { get; set; }
    }

    public class Text : Graphic {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Selectable : Behaviour {
        public Graphic targetGraphic { get; set; }
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void OnCloned() => onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable {
        float current;

        /// <summary>
        /// Setting the bounds leaves the current value unclamped in this stub; Unity clamps it
        /// again to the new range.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class ScrollRect : Behaviour {
        public RectTransform content { get; set; }
    }

    public class LayoutGroup : Behaviour {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public class ContentSizeFitter : Behaviour {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public class RectMask2D : Behaviour { }
}
