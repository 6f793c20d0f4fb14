// Stand-in for Unity's UI Toolkit (UnityEngine.UIElements): an element tree queried by name, inline styles with a plain column layout, and event callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public enum DisplayStyle { Flex, None }

    public enum TrickleDown { NoTrickleDown, TrickleDown }

    public delegate void EventCallback<in TEventType>(TEventType evt);

    public partial struct StyleLength
    {
        public float value;
        public bool isSet;
        public static implicit operator StyleLength(float v) => new StyleLength { value = v, isSet = true };
    }

    public partial struct StyleEnum<T> where T : struct
    {
        public T value;
        public static implicit operator StyleEnum<T>(T v) => new StyleEnum<T> { value = v };
    }

    public partial struct Background
    {
        public Texture2D texture;
    }

    public partial struct StyleBackground
    {
        public Background value;
        public static implicit operator StyleBackground(Texture2D t) => new StyleBackground { value = new Background { texture = t } };
    }

    /// <summary>Inline style of one element.</summary>
    public partial interface IStyle
    {
        StyleEnum<DisplayStyle> display { get; set; }
        StyleLength height { get; set; }
        StyleLength marginBottom { get; set; }
        StyleBackground backgroundImage { get; set; }
    }

    /// <summary>Values after layout.</summary>
    public partial interface IResolvedStyle
    {
        DisplayStyle display { get; }
        float height { get; }
    }

    public partial interface ITransform
    {
        Quaternion rotation { get; set; }
    }

    public partial class VisualElement
    {
        private sealed class InlineStyle : IStyle
        {
            public StyleEnum<DisplayStyle> display { get; set; }
            public StyleLength height { get; set; }
            public StyleLength marginBottom { get; set; }
            public StyleBackground backgroundImage { get; set; }
        }

        private sealed class Resolved : IResolvedStyle
        {
            private readonly VisualElement _e;
            public Resolved(VisualElement e) { _e = e; }
            public DisplayStyle display => _e.style.display.value;
            public float height => _e.LayoutHeight();
        }

        private sealed class ElementTransform : ITransform
        {
            public Quaternion rotation { get; set; } = Quaternion.identity;
        }

        private readonly List<VisualElement> _children = new List<VisualElement>();
        private readonly List<(Type type, Delegate callback)> _callbacks = new List<(Type, Delegate)>();

        public string name { get; set; }
        public VisualElement parent { get; private set; }
        public IStyle style { get; } = new InlineStyle();
        public IResolvedStyle resolvedStyle => new Resolved(this);
        public ITransform transform { get; } = new ElementTransform();
        public bool enabledSelf { get; private set; } = true;
        public bool enabledInHierarchy => enabledSelf && (parent == null || parent.enabledInHierarchy);

        /// <summary>Where Add puts children; the element itself unless a subclass holds an inner container.</summary>
        public virtual VisualElement contentContainer => this;

        public int childCount => contentContainer._children.Count;

        public IEnumerable<VisualElement> Children() => contentContainer._children.ToArray();

        public void Add(VisualElement child)
        {
            if (child != null) contentContainer.AddToHierarchy(child);
        }

        internal void AddToHierarchy(VisualElement child)
        {
            child.RemoveFromHierarchy();
            child.parent = this;
            _children.Add(child);
        }

        public void Clear()
        {
            foreach (var child in contentContainer._children) child.parent = null;
            contentContainer._children.Clear();
        }

        public void RemoveFromHierarchy()
        {
            parent?._children.Remove(this);
            parent = null;
        }

        public void SetEnabled(bool value) => enabledSelf = value;

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase
        {
            // The TrickleDown argument is ignored, so every callback runs in the target-and-bubble
            // pass; Unity runs TrickleDown callbacks on the way down, before the target.
            _callbacks.Add((typeof(TEventType), callback));
        }

        /// <summary>
        /// Runs the callbacks for the event on this element, then on its parents when the event
        /// bubbles. A disabled element receives nothing.
        /// </summary>
        public void SendEvent(EventBase evt)
        {
            // Dispatches at once and needs no panel, unlike Unity, which queues the event through
            // the panel the element is attached to.
            if (!enabledInHierarchy) return;
            evt.target = this;
            for (var e = this; e != null; e = evt.bubbles ? e.parent : null)
            {
                foreach (var (type, callback) in e._callbacks.ToArray())
                {
                    if (type == evt.GetType()) callback.DynamicInvoke(evt);
                }
            }
        }

        /// <summary>
        /// Column layout: a set height wins, otherwise the shown children's heights and bottom
        /// margins are summed.
        /// </summary>
        internal float LayoutHeight()
        {
            if (style.height.isSet) return style.height.value;
            var sum = 0f;
            foreach (var child in _children)
            {
                if (child.style.display.value == DisplayStyle.None) continue;
                sum += child.LayoutHeight() + child.style.marginBottom.value;
            }
            return sum;
        }

        internal IEnumerable<VisualElement> HierarchyChildren => _children;
    }

    public static partial class UQueryExtensions
    {
        /// <summary>First element of type T (depth first, the element itself included) with the given name.</summary>
        public static T Q<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement
        {
            if (e == null) return null;
            // className is ignored and is not passed to the recursive calls, unlike Unity, where
            // the query also matches a USS class.
            if (e is T match && (name == null || e.name == name)) return match;
            foreach (var child in e.HierarchyChildren)
            {
                var found = child.Q<T>(name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public partial class TemplateContainer : VisualElement { }

    public partial class TextElement : VisualElement
    {
        public virtual string text { get; set; }
    }

    public partial class Label : TextElement { }

    public partial class Button : TextElement
    {
        public event Action clicked;

        public Button() : this(null) { }

        public Button(Action clickEvent)
        {
            clicked += clickEvent;
            RegisterCallback<ClickEvent>(_ => clicked?.Invoke());
        }
    }

    public partial interface INotifyValueChanged<T>
    {
        T value { get; set; }
    }

    public static partial class INotifyValueChangedExtensions
    {
        public static bool RegisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
        {
            if (!(control is VisualElement element)) return false;
            element.RegisterCallback(callback);
            return true;
        }
    }

    public partial class TextField : VisualElement, INotifyValueChanged<string>
    {
        private string _value = string.Empty;

        /// <summary>Setting a different value sends a ChangeEvent.</summary>
        public string value
        {
            get => _value;
            set
            {
                var previous = _value;
                _value = value ?? string.Empty;
                if (previous != _value) SendEvent(ChangeEvent<string>.GetPooled(previous, _value));
            }
        }

        public string text => _value;
    }

    public partial class Scroller : VisualElement
    {
        private float _value;
        public event Action<float> valueChanged;

        public float value
        {
            get => _value;
            // No range clamping here, unlike Unity's Scroller, which keeps value between lowValue
            // and highValue.
            set
            {
                if (_value == value) return;
                _value = value;
                valueChanged?.Invoke(_value);
            }
        }
    }

    /// <summary>The scroller's value is the vertical offset in pixels.</summary>
    public partial class ScrollView : VisualElement
    {
        private readonly VisualElement _content = new VisualElement { name = "unity-content-container" };

        public ScrollView()
        {
            AddToHierarchy(verticalScroller);
            AddToHierarchy(_content);
        }

        public Scroller verticalScroller { get; } = new Scroller { name = "unity-vertical-scroller" };
        public override VisualElement contentContainer => _content;
        /// <summary>
        /// Read-only, with x always 0, unlike Unity's ScrollView, whose scrollOffset can be set on
        /// both axes.
        /// </summary>
        public Vector2 scrollOffset => new Vector2(0f, verticalScroller.value);
    }

    public abstract partial class EventBase
    {
        public VisualElement target { get; internal set; }
        public virtual bool bubbles => true;
    }

    public abstract partial class EventBase<T> : EventBase where T : EventBase<T>, new()
    {
    }

    public partial class ClickEvent : EventBase<ClickEvent> { }

    public partial class PointerEnterEvent : EventBase<PointerEnterEvent>
    {
        public override bool bubbles => false;
    }

    public partial class PointerLeaveEvent : EventBase<PointerLeaveEvent>
    {
        public override bool bubbles => false;
    }

    public partial class KeyDownEvent : EventBase<KeyDownEvent>
    {
        public KeyCode keyCode { get; private set; }
        public char character { get; private set; }

        public static KeyDownEvent GetPooled(char c, KeyCode keyCode)
        {
            return new KeyDownEvent { character = c, keyCode = keyCode };
        }
    }

    public partial class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        public T previousValue { get; private set; }
        public T newValue { get; private set; }

        public static ChangeEvent<T> GetPooled(T previousValue, T newValue)
        {
            return new ChangeEvent<T> { previousValue = previousValue, newValue = newValue };
        }
    }
}
