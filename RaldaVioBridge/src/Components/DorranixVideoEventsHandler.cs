/*
 * Forwards each video player event to the UnityEvent field of the same name. ReceiveEvents takes
 * one DorranixVideoEvent and picks a case by its value. It invokes that event's listeners inside a
 * try/catch, so an exception thrown by a listener is passed to DorranixBridgeDebug.Log and does
 * not reach the caller. Events without a field of their own fall through without any action.
 * Because it is a public void method taking one DorranixVideoEvent, it can be added as a listener
 * of a UnityEvent<DorranixVideoEvent>, such as DorranixVideoPlayer.OnEventReceived.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RaldaVio.Bridge.Components
{
	/// <summary>
	/// Maps each DorranixVideoEvent to the matching UnityEvent, so scene actions can be wired up in
	/// the inspector. An event field left null is skipped by the null-conditional call.
	/// </summary>
	public class DorranixVideoEventsHandler : MonoBehaviour
	{
		/// <summary>
		/// Each of these twelve fields is raised only by the case of the same name in
		/// ReceiveEvents. Nothing else in this class invokes them.
		/// </summary>
		public UnityEvent ReadyToPlay;
		public UnityEvent Started;
		public UnityEvent FirstFrameReady;
		public UnityEvent FinishedPlaying;
		public UnityEvent Closing;
		public UnityEvent Error;
		public UnityEvent StartedSeeking;
		public UnityEvent FinishedSeeking;
		public UnityEvent StartedBuffering;
		public UnityEvent FinishedBuffering;
		public UnityEvent Paused;
		public UnityEvent Unpaused;
		
		/// <summary>
		/// Runs at most one UnityEvent per call, and only for the twelve values with a field. For
		/// example, passing Paused runs only the Paused listeners. Every case ends in break, so the
		/// cases never chain into each other.
		/// </summary>
		public void ReceiveEvents(DorranixVideoEvent videoEvent)
		{
			switch (videoEvent)
			{
				case DorranixVideoEvent.ReadyToPlay:
					// The try covers only this event's invocation. A listener that throws here is
					// logged, the switch still ends normally, and the caller carries on.
					try
					{
						ReadyToPlay?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] ReadyToPlay event failed", true);
					}
					break;
					
				case DorranixVideoEvent.Started:
					try
					{
						Started?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] Started event failed", true);
					}
					break;
					
				case DorranixVideoEvent.FirstFrameReady:
					try
					{
						FirstFrameReady?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] FirstFrameReady event failed", true);
					}
					break;
					
				case DorranixVideoEvent.FinishedPlaying:
					try
					{
						FinishedPlaying?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] FinishedPlaying event failed", true);
					}
					break;
					
				case DorranixVideoEvent.Closing:
					try
					{
						Closing?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] Closing event failed", true);
					}
					break;
					
				case DorranixVideoEvent.Error:
					try
					{
						Error?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] Error event failed", true);
					}
					break;
					
				case DorranixVideoEvent.StartedSeeking:
					try
					{
						StartedSeeking?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] StartedSeeking event failed", true);
					}
					break;
					
				case DorranixVideoEvent.FinishedSeeking:
					try
					{
						FinishedSeeking?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] FinishedSeeking event failed", true);
					}
					break;
					
				case DorranixVideoEvent.StartedBuffering:
					try
					{
						StartedBuffering?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] StartedBuffering event failed", true);
					}
					break;
					
				case DorranixVideoEvent.FinishedBuffering:
					try
					{
						FinishedBuffering?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] FinishedBuffering event failed", true);
					}
					break;
					
				case DorranixVideoEvent.Paused:
					try
					{
						Paused?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] Paused event failed", true);
					}
					break;
					
				case DorranixVideoEvent.Unpaused:
					try
					{
						Unpaused?.Invoke();
					}
					catch (System.Exception ex)
					{
						DorranixBridgeDebug.Log(ex, "[DorranixVideoEventsHandler] Unpaused event failed", true);
					}
					break;
					
				// Events we don't handle:
				case DorranixVideoEvent.SubtitleChange:
				// These values are listed so that they reach the same no-op as default. To give
				// one of them a UnityEvent, move it out of this group and add a case like the ones
				// above.
				case DorranixVideoEvent.Stalled:
				case DorranixVideoEvent.Unstalled:
				case DorranixVideoEvent.ResolutionChanged:
				case DorranixVideoEvent.PropertiesChanged:
				case DorranixVideoEvent.PlaylistItemChanged:
				case DorranixVideoEvent.PlaylistFinished:
				case DorranixVideoEvent.TextTracksChanged:
					// These events are not handled in this implementation
					break;
					
				// Covers any enum value not named above, so a new event type is ignored until a
				// case is added.
				default:
					// Unknown event type
					break;
			}
		}
	}
}
