/*
 * Forwards a collider's Unity trigger enter, stay and exit callbacks to configurable event lists.
 * DorranixTriggerAction wraps the other collider's GameObject in a DorranixTriggerActionArgs and
 * hands it to the matching container. The container calls each DorranixTriggerEvent in list order,
 * and each event applies its own player, local-player or layer filter before invoking its
 * UnityEvent. The args struct offers null-checked queries on that GameObject, including whether it
 * carries an IDorranixPlayerTrigger. Containers also keep a selected index and per-event
 * IsSelected flags, which DeselectAll and RemoveSelectedEvent act on.
 */
using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Player;
using UnityEngine;
using UnityEngine.Events;

namespace RaldaVio.Bridge.Components
{
    public class DorranixTriggerAction : MonoBehaviour
    {
        /// <summary>
        /// One container per trigger phase; a null container, or one whose events have no
        /// persistent listeners, makes that phase do nothing.
        /// </summary>
        [HideInInspector]public DorranixTriggerEventContainer OnTrigerEnterEvents;
        [HideInInspector]public DorranixTriggerEventContainer OnTrigerStayEvents;
        [HideInInspector]public DorranixTriggerEventContainer OnTrigerExitEvents;

        /// <summary>
        /// The args are built only after the listener check, so nothing is constructed when no
        /// event has a persistent listener.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (OnTrigerEnterEvents != null)
            {
                if (OnTrigerEnterEvents.IsHaveListeners())
                {
                    DorranixTriggerActionArgs args = new DorranixTriggerActionArgs(other.gameObject);

                    OnTrigerEnterEvents?.SendEvent(args);
                }
            }
        }
    
        /// <summary>
        /// Unity calls this on each physics step while the other collider stays inside, so
        /// listeners here fire repeatedly.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (OnTrigerStayEvents != null)
            {
                if (OnTrigerStayEvents.IsHaveListeners())
                {
                    DorranixTriggerActionArgs args = new DorranixTriggerActionArgs(other.gameObject);

                    OnTrigerStayEvents?.SendEvent(args);
                }
            }
        }
    
        private void OnTriggerExit(Collider other)
        {
            if (OnTrigerExitEvents != null)
            {
                if (OnTrigerExitEvents.IsHaveListeners())
                {
                    DorranixTriggerActionArgs args = new DorranixTriggerActionArgs(other.gameObject);

                    OnTrigerExitEvents?.SendEvent(args);
                }
            }
        }
    }

    /// <summary>
    /// Wraps the other collider's GameObject. Every query checks for a missing object first, and
    /// because Unity's == treats a destroyed object as null, queries on a destroyed object return
    /// the fallback values.
    /// </summary>
    [Serializable]
    public struct DorranixTriggerActionArgs
    {
        private GameObject _triggerObject;

        public DorranixTriggerActionArgs(GameObject triggerObject)
        {
            _triggerObject = triggerObject;
        }

        /// <summary>
        /// Returns -10 when there is no object; Unity layer indices are never negative, so this
        /// value matches no real layer.
        /// </summary>
        public int Layer
        {
            get
            {
                if (_triggerObject == null)
                {
                    return -10;
                }
                return _triggerObject.layer;
            }
        }

        public bool IsName(string nameValue)
        {
            if (_triggerObject == null)
            {
                return false;
            }
            return _triggerObject.name == nameValue;
        }
    
        public bool IsTag(string tag)
        {
            if (_triggerObject == null)
            {
                return false;
            }
            return _triggerObject.tag == tag;
        }

        public bool IsPlayer
        {
            get
            {
                if (_triggerObject == null)
                {
                    return false;
                }
                // Only the object itself is searched for IDorranixPlayerTrigger, not its parents
                // or children.
                return Trigger != null; 
            }
        }

        /// <summary>
        /// False for non-players; otherwise reads Player.Properties.IsLocal.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                if (!IsPlayer)
                {
                    return false;
                }
                return Player.Properties.IsLocal;
            }
        }

        /// <summary>
        /// Null when the object has no IDorranixPlayerTrigger; otherwise the player that this
        /// trigger reports.
        /// </summary>
        public IDorranixPlayer Player
        {
            get
            {
                if (!IsPlayer)
                {
                    return null;
                }
                return Trigger.Player;
            }
        }
    
        private IDorranixPlayerTrigger Trigger => this.GetComponent<IDorranixPlayerTrigger>();
        /// <summary>
        /// The class constraint allows interface types such as IDorranixPlayerTrigger; returns null
        /// when the object is missing.
        /// </summary>
        public T GetComponent<T>() where T : class
        {
            if (_triggerObject == null)
            {
                return null;
            }
            return _triggerObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (_triggerObject == null)
            {
                return null;
            }
            return _triggerObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>() where T : class 
        {
            if (_triggerObject == null)
            {
                return null;
            }
            return _triggerObject.GetComponentInParent<T>();
        }
    }
    
    [Serializable]
    public class DorranixTriggerActionUnityEvent : UnityEvent<DorranixTriggerActionArgs>
    {
    }

    [Serializable]
    public class DorranixTriggerEvent
    {
        public DorranixTriggerActionUnityEvent Event;
        public LayerMask LayerCondition;
        public bool IsMyCheck;
        public bool IsSelected;
        public bool IsPlayerCheck;
        public bool IsHaveLayerCondition;

        /// <summary>
        /// With IsPlayerCheck set, the event fires only for players, and with IsMyCheck also set
        /// only for the local one; the layer settings are ignored in that branch. Without
        /// IsPlayerCheck it fires for any object, unless IsHaveLayerCondition requires
        /// LayerCondition.value to equal args.Layer. Example: IsPlayerCheck and IsMyCheck are set
        /// and a remote player enters, so IsPlayer is true, IsLocal is false and nothing fires.
        /// </summary>
        public void Invoke(DorranixTriggerActionArgs args)
        {
            if (IsPlayerCheck)
            {
                if (args.IsPlayer)
                {
                    if (IsMyCheck)
                    {
                        if (args.IsLocal)
                        {
                            Event?.Invoke(args);
                        }
                    }
                    else
                    {
                        Event?.Invoke(args);
                    }
                }
            }
            else
            {
                if (IsHaveLayerCondition)
                {
                    if (LayerCondition.value != args.Layer)
                    {
                        return;
                    }
                }
            
                Event?.Invoke(args);
            }
        }

        public bool IsHaveListeners()
        {
            if (Event == null)
            {
                return false;
            }
            // Counts only persistent listeners, matching the dispatch gate in
            // DorranixTriggerAction.
            return Event.GetPersistentEventCount() > 0;
        }
    }
    
    /// <summary>
    /// Ordered events for one trigger phase; SelectedId is -1 when nothing is selected and
    /// otherwise an index into Events.
    /// </summary>
    [Serializable]
    public class DorranixTriggerEventContainer
    {
        public List<DorranixTriggerEvent> Events;
        public bool IsOpen;
        public int SelectedId;
        public DorranixTriggerEventContainer()
        {
            Events = new List<DorranixTriggerEvent>();
            SelectedId = -1;
        }

        public bool IsEmpty()
        {
            if (Events == null || Events.Count <= 0)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// True as soon as any event has a persistent listener; DorranixTriggerAction uses it to
        /// decide whether to dispatch at all.
        /// </summary>
        public bool IsHaveListeners()
        {
            if (IsEmpty())
            {
                return false;
            }

            for (int i = 0; i < Events.Count; i++)
            {
                if (Events[i].IsHaveListeners())
                {
                    return true;
                }
            }
            return false;
        }
    
        /// <summary>
        /// Invokes every event in list order, each applying its own filter; null entries are
        /// skipped.
        /// </summary>
        public void SendEvent(DorranixTriggerActionArgs args)
        {
            if (IsEmpty())
            {
                return;
            }

            for (int i = 0; i < Events.Count; i++)
            {
                Events[i]?.Invoke(args);
            }
        }

        public bool IsHaveSelected
        {
            get
            {
                return SelectedId >= 0;
            }
        }

        /// <summary>
        /// Recreates the list if it is null, then appends an event with default field values.
        /// </summary>
        public void AddEvent()
        {
            if (Events == null)
            {
                Events = new List<DorranixTriggerEvent>();
            }
        
            Events.Add(new DorranixTriggerEvent());
        }

        /// <summary>
        /// Clears SelectedId and every event's IsSelected flag together.
        /// </summary>
        public void DeselectAll()
        {
            SelectedId = -1;

            if (Events == null || Events.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < Events.Count; i++)
            {
                Events[i].IsSelected = false;
            }
        }

        /// <summary>
        /// Removes the event at SelectedId and resets the selection; does nothing when nothing is
        /// selected, and otherwise expects SelectedId to index an existing event.
        /// </summary>
        public void RemoveSelectedEvent()
        {
            if (!IsHaveSelected)
            {
                return;
            }
            Events.RemoveAt(SelectedId);
            SelectedId = -1;
        }
    }
}
