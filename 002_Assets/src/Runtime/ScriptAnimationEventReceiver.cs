using UnityEngine;

namespace CytaZa
{
	// Attach this as a component to the animation.
	// Event functions will be called on this object, but nothing more.
	// Then this class will send them on as Script events to Script component(s).
	[AddComponentMenu("CytaZa/Animation Event Receiver")]
	public class ScriptAnimationEventReceiver : MonoBehaviour
	{
		[Tooltip("The actor link to send events through.")]
		[SerializeField] ScriptActorLink actorLink = null;

		[Tooltip("The script component to send events through.")]
		[SerializeField] ScriptComponent scriptComponent = null;

		[Tooltip("If the animation events are sent to all script components on this receiver.")]
		[SerializeField] bool sendToAllComponents = false;

		protected void Start()
		{
			if (actorLink == null && scriptComponent == null && !sendToAllComponents)
			{
				Debug.LogWarning("[CYTAZA] Animation Event Receiver without an actor link or component set.", this);
			}
		}

		// Possible this will not be exactly what you're looking for.
		// However, copying and pasting-modifying this for your case is pretty trivial.
		// We can't do everything, we can't exactly know what kind of information you want to send to the script's actors.

		// For legacy animation usedata
		void SendAnimEvent(AnimationEvent e)
		{
			HandleAnimationEvent(e.stringParameter, e);
		}

		void SendToComponent(ScriptComponent component, string eventName, AnimationEvent e)
		{
			if (!component.enabled) return;
			Script scr = component.Script;
			if (scr != null)
			{
				ScriptActor actor = component.ComponentActor;
				if (actor != null)
				{
					scr.SendActorEvent(actor, eventName, e.intParameter, e.floatParameter, e);
				}
				else
				{
					Debug.LogError(string.Format("[CYTAZA] Unable to handle animation event because no actor by the name of '{0}' could be found in one of the components.", "this"), this);
				}
			}
			else
			{
				Debug.LogError("[CYTAZA] Unable to handle animation event because a component does not contain a script.", this);
			}
		}

		protected void HandleAnimationEvent(string eventName, AnimationEvent e)
		{
			// When setting up a receiver with both links and components, you may only want one.
			// But if you have multiple actor scripts (with components), you may want just the links

			if (actorLink != null)
			{
				actorLink.SendEvent(eventName, e.intParameter, e.floatParameter, e);
			}

			if (sendToAllComponents)
			{
				// Fetch all components on this object
				var receivers = GetComponents<ScriptComponent>();
				for (int i = 0; i < receivers.Length; i++)
				{
					SendToComponent(receivers[i], eventName, e);
				}
			}
			else if (scriptComponent != null)
			{
				SendToComponent(scriptComponent, eventName, e);
			}
			else if ( actorLink == null )
			{
				Debug.LogError("[CYTAZA] Unable to handle animation event without an actor link or a component set.", this);
			}
		}
	}
}
