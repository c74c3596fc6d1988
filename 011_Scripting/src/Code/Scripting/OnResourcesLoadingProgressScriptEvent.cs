/*
 * Passes resource loading progress from ResourceEventManager to a script node. Subscribing happens
 * in OnInit and unsubscribing in OnDeinit, both only when stage is true. Each progress callback
 * goes through Invoke, which stores the value in the output port and then raises the node's event.
 * The other subscriber callbacks are left empty, so this node reacts to progress alone.
 */
using CytaZa;
using ResourceManager.Components;
using ResourceManager.Events;
using UnityEngine;

namespace ResourceManager.ScriptingNodes
{
	/// <summary>
	///   <para>A event that triggered on the resources loading progress event.</para>
	/// </summary>
	[ScriptNode("Events/ResourceManager/On Resources Loading Progress", "An event for updated combined progress for loading all resources in the scene.")]
	internal sealed class OnResourcesLoadingProgressScriptEvent : ScriptEvent, IResourceEventsSubscriber
	{
		internal void Invoke(float progress)
		{
			// While the node is busy, the update is dropped: the port keeps its old value and no
			// event fires.
			if(IsBusy)
				return;
			// The port is written before the event is raised, so nodes that run from the event
			// read the new progress.
			this.progress.Value = progress;
			OnEventOccured();
		}

		protected override void OnInit(bool stage)
		{
			if(stage)
				ResourceEventManager.Subscribe(this);
			base.OnInit(stage);
		}

		protected override void OnDeinit(bool stage)
		{
			if(stage)
				ResourceEventManager.Unsubscribe(this);
			base.OnDeinit(stage);
		}

		void IResourceEventsSubscriber.OnResourcesLoadingProgress(float progress)
		{
			Invoke(progress);
		}

		void IResourceEventsSubscriber.OnAllResourcesLoaded() {}
		void IResourceEventsSubscriber.OnResourceLoaded(ResourceBehaviour behaviour, Resource resource, Transform parent, Object spawnedObject) {}
		void IResourceEventsSubscriber.OnResourceFailedToLoad(ResourceBehaviour behaviour, Resource resource, Transform parent) {}

		[ScriptPort("progress", "The loading progress between 0 and 1.")]
		OutputPort<float> progress = new OutputPort<float>();
	}
}
