using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.ExternalFunctions
{
    /// <summary>
    /// Texts of the trigger action inspector and the serialized names it builds property paths from:
    /// DorranixTriggerActionEvent1 + trigger name + EventAction._events2 names a container field
    /// (OnTrigerEnterEvents...), whose _events2 list holds events whose _LayerCondition field is the
    /// UnityEvent that listeners are wired to.
    /// </summary>
    public static class Scripts
    {
        public const string DorranixTriggerActionTitle = "Trigger Action";

        public const string DorranixTriggerActionEvent1 = "";
        public const string DorranixTriggerActionEvent4 = "Only Local Player";

        // Closed list: "> OnTrigerEnter (2)"; open list: "v OnTrigerEnter".
        public const string DorranixTriggerActionTrigerEvent1 = "> ";
        public const string DorranixTriggerActionTrigerEvent2 = " (";
        public const string DorranixTriggerActionTrigerEvent3 = ")";
        public const string DorranixTriggerActionTrigerEvent4 = "v ";
        public const string DorranixTriggerActionTrigerEvent5 = "";
        public const string DorranixTriggerActionTrigerEvent6 = "-";
        public const string DorranixTriggerActionTrigerEvent7 = "PlayerCheck";
        public const string DorranixTriggerActionTrigerEvent8 = "+";

        public static class EventAction
        {
            public const string _events2 = nameof(DorranixTriggerEventContainer.Events);
            public const string _LayerCondition = nameof(DorranixTriggerEvent.Event);
        }
    }
}
