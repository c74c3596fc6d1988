using CytaZa;

namespace ResourceManager.ScriptingNodes
{
	/// <summary>
	///   <para>A event that triggered on the resources loading progress event.</para>
	/// </summary>
	[ScriptNode("Events/ResourceManager/On Resources Loading Progress", "An event for updated combined progress for loading all resources in the scene.")]
	internal sealed class OnResourcesLoadingProgressScriptEvent : ScriptEvent
	{
		internal void Invoke(float progress)
		{
			if(IsBusy)
				return;
			this.progress.Value = progress;
			OnEventOccured();
		}

		[ScriptPort("progress", "The loading progress between 0 and 1.")]
		OutputPort<float> progress = new OutputPort<float>();
	}
}
