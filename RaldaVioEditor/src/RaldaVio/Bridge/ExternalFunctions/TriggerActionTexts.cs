using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.ExternalFunctions
{
    /// <summary>
    /// Texts of the trigger action inspector and the serialized names it builds property paths from:
    /// ContainerFieldPrefix + trigger name + PropertyNames.Events names a container field
    /// (OnTrigerEnterEvents...), whose Events list holds events whose Event field is the
    /// UnityEvent that listeners are wired to.
    /// </summary>
    public static class TriggerActionTexts
    {
        public const string DorranixTriggerActionTitle = "Trigger Action";

        public const string ContainerFieldPrefix = "";
        public const string OnlyLocalPlayer = "Only Local Player";

        // Closed list: "> OnTrigerEnter (2)"; open list: "v OnTrigerEnter".
        public const string ClosedListPrefix = "> ";
        public const string CountOpening = " (";
        public const string CountClosing = ")";
        public const string OpenListPrefix = "v ";
        public const string OpenListSuffix = "";
        public const string RemoveEvent = "-";
        public const string PlayerCheck = "PlayerCheck";
        public const string AddEvent = "+";

        public static class PropertyNames
        {
            public const string Events = nameof(DorranixTriggerEventContainer.Events);
            public const string Event = nameof(DorranixTriggerEvent.Event);
        }
    }
}
