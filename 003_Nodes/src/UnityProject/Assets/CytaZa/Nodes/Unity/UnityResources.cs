/*
 * Exposes Unity's Resources API as script action nodes. Each node reads its input ports in
 * OnExecuted, calls the matching Resources method, writes the output ports and calls SetAsDone.
 * Nodes with a Type input also override OnModified to retype their DynamicOutputPort to that type
 * (or an array of it), using UnityEngine.Object when no type is set, so the port's declared type
 * matches what OnExecuted later stores. The two async loaders start a ResourceRequest in
 * OnExecuted and finish in Update once it completes. OnInit and OnDeinit clear the request field.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Resources/Resources Find Objects Of Type All",
	  "Returns a list of all objects of Type type.",
	  UnityDocsFunction = "Resources.FindObjectsOfTypeAll")]
	internal sealed class ResourcesCallFindObjectsOfTypeAll : ScriptAction
	{
		/// <summary>
		/// Retypes the result port to an array of the chosen type, because FindObjectsOfTypeAll
		/// yields many objects; for example, Texture2D gives Texture2D[], and an unset type gives
		/// UnityEngine.Object[].
		/// </summary>
		protected override void OnModified()
		{
			System.Type systemTypeInstance = type.GetValue();
			if (systemTypeInstance != null)
			{
				systemTypeInstance = systemTypeInstance.MakeArrayType();
			}
			else
			{
				systemTypeInstance = typeof(UnityEngine.Object[]);
			}

			result.ChangeType(systemTypeInstance);
			base.OnModified();
		}

		protected override void OnExecuted()
		{
			// Uses the same UnityEngine.Object fallback as OnModified, so the stored array's
			// element type matches the port type set there.
			var systemTypeInstance = type.GetValue() ?? typeof(UnityEngine.Object);
			var objects = UnityEngine.Resources.FindObjectsOfTypeAll(systemTypeInstance);
			// FindObjectsOfTypeAll returns UnityEngine.Object[] whatever type is searched, so the
			// hits are copied into an array built with the requested element type; for example,
			// three textures found become a Texture2D[3], the type OnModified gave the port.
			// Array.Copy casts each element and would throw if one were not assignable to that
			// type.
			var typedObjects = System.Array.CreateInstance(systemTypeInstance, objects.Length);
			System.Array.Copy(objects, typedObjects, objects.Length);
			result.Value = typedObjects;
			SetAsDone();
		}

		/// <summary>
		/// The filter admits only non-array types deriving from UnityEngine.Object, including
		/// UnityEngine.Object itself, so MakeArrayType in OnModified always builds a
		/// one-dimensional array of an object type.
		/// </summary>
		[TypeFilter(AllowArrayTypes = false, SubclassType = typeof(UnityEngine.Object), IncludeSubclassType = true)]
		[ScriptPort("type", "Type of the class to match while searching.")]
		private InputPort<System.Type> type = new InputPort<System.Type>();

		[ScriptPort("result", "An array of objects whose class is type or is derived from type.")]
		private DynamicOutputPort result = new DynamicOutputPort();
	}

	[ScriptNode("Actions/Unity/Resources/Resources Get Builtin Resource",
	  "Returns a built-in resource of a specific type.",
	  UnityDocsFunction = "Resources.GetBuiltinResource")]
	internal sealed class ResourcesCallGetBuiltinResource : ScriptAction
	{
		/// <summary>
		/// GetBuiltinResource returns a single object, so the port takes the type itself rather
		/// than an array of it.
		/// </summary>
		protected override void OnModified()
		{
			System.Type systemTypeInstance = type.GetValue();
			if (systemTypeInstance == null)
			{
				systemTypeInstance = typeof(UnityEngine.Object);
			}

			result.ChangeType(systemTypeInstance);
			base.OnModified();
		}

		protected override void OnExecuted()
		{
			// Falls back to UnityEngine.Object exactly as OnModified does; the path is passed
			// through as read, with no check.
			var systemTypeInstance = type.GetValue() ?? typeof(UnityEngine.Object);
			var pathValue = path.GetValue();
			result.Value = UnityEngine.Resources.GetBuiltinResource(systemTypeInstance, pathValue);
			SetAsDone();
		}

		[TypeFilter(AllowArrayTypes = false, SubclassType = typeof(UnityEngine.Object), IncludeSubclassType = true)]
		[ScriptPort("type", "The type parameter.")]
		private InputPort<System.Type> type = new InputPort<System.Type>();
		[ScriptPort("path", "The path parameter.")]
		private InputPort<string> path = new InputPort<string>();

		[ScriptPort("result", "The return value.")]
		private DynamicOutputPort result = new DynamicOutputPort();
	} // class ResourcesCallGetBuiltinResource

	[ScriptNode("Actions/Unity/Resources/Resources Load #1",
	  "Loads an asset stored at path in a Resources folder.",
	  UnityDocsFunction = "Resources.Load")]
	internal sealed class ResourcesCallLoad0 : ScriptAction
	{
		/// <summary>
		/// Has no type input, so the result port keeps its fixed UnityEngine.Object type and needs
		/// no OnModified.
		/// </summary>
		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			result.Value = UnityEngine.Resources.Load(pathValue);
			SetAsDone();
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();

		[ScriptPort("result", "The return value.")]
		private OutputPort<UnityEngine.Object> result = new OutputPort<UnityEngine.Object>();
	} // class ResourcesCallLoad0

	[ScriptNode("Actions/Unity/Resources/Resources Load #2",
	  "Loads an asset stored at path in a Resources folder.",
	  UnityDocsFunction = "Resources.Load")]
	internal sealed class ResourcesCallLoad1 : ScriptAction
	{
		/// <summary>
		/// The local variable shadows the port field of the same name, so the port has to be read
		/// through this.
		/// </summary>
		protected override void OnModified()
		{
			System.Type systemTypeInstance = this.systemTypeInstance.GetValue();
			if (systemTypeInstance == null)
			{
				systemTypeInstance = typeof(UnityEngine.Object);
			}

			result.ChangeType(systemTypeInstance);
			base.OnModified();
		}

		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			// The same fallback as OnModified, so the loaded object and the port type agree.
			var systemTypeInstanceValue = systemTypeInstance.GetValue() ?? typeof(UnityEngine.Object);
			result.Value = UnityEngine.Resources.Load(pathValue, systemTypeInstanceValue);
			SetAsDone();
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();
		[TypeFilter(AllowArrayTypes = false, SubclassType = typeof(UnityEngine.Object), IncludeSubclassType = true)]
		[ScriptPort("systemTypeInstance", "Type filter for objects returned.")]
		private InputPort<System.Type> systemTypeInstance = new InputPort<System.Type>();

		[ScriptPort("result", "The return value.")]
		private DynamicOutputPort result = new DynamicOutputPort();
	} // class ResourcesCallLoad1

	[ScriptNode("Actions/Unity/Resources/Resources Load All #1",
	  "Loads all assets in a folder or file at path in a Resources folder.",
	  UnityDocsFunction = "Resources.LoadAll")]
	internal sealed class ResourcesCallLoadAll1 : ScriptAction
	{
		/// <summary>
		/// The untyped LoadAll returns UnityEngine.Object[], which already matches the fixed port
		/// type, so no copy is made.
		/// </summary>
		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			result.Value = UnityEngine.Resources.LoadAll(pathValue);
			SetAsDone();
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();

		[ScriptPort("result", "The return value.")]
		private OutputPort<UnityEngine.Object[]> result = new OutputPort<UnityEngine.Object[]>();
	} // class ResourcesCallLoadAll1

	[ScriptNode("Actions/Unity/Resources/Resources Load All #2",
	  "Loads all assets in a folder or file at path in a Resources folder.",
	  UnityDocsFunction = "Resources.LoadAll")]
	internal sealed class ResourcesCallLoadAll0 : ScriptAction
	{
		protected override void OnModified()
		{
			System.Type systemTypeInstance = this.systemTypeInstance.GetValue();
			if (systemTypeInstance == null)
			{
				systemTypeInstance = typeof(UnityEngine.Object);
			}

			// Unlike Load #2, the port becomes an array of the filter type, because LoadAll
			// returns every match under the path.
			result.ChangeType(systemTypeInstance.MakeArrayType());
			base.OnModified();
		}

		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			var systemTypeInstanceValue = systemTypeInstance.GetValue() ?? typeof(UnityEngine.Object);
			// Unity returns UnityEngine.Object[] here as well, so the results are copied into an
			// array of the filter type, as in Find Objects Of Type All; an empty result gives a
			// zero-length typed array.
			var objects = UnityEngine.Resources.LoadAll(pathValue, systemTypeInstanceValue);
			var typedObjects = System.Array.CreateInstance(systemTypeInstanceValue, objects.Length);
			System.Array.Copy(objects, typedObjects, objects.Length);
			result.Value = typedObjects;
			SetAsDone();
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();
		[TypeFilter(AllowArrayTypes = false, SubclassType = typeof(UnityEngine.Object), IncludeSubclassType = true)]
		[ScriptPort("systemTypeInstance", "Type filter for objects returned.")]
		private InputPort<System.Type> systemTypeInstance = new InputPort<System.Type>();

		[ScriptPort("result", "The return value.")]
		private DynamicOutputPort result = new DynamicOutputPort();
	} // class ResourcesCallLoadAll0

	[ScriptNode("Actions/Unity/Resources/Resources Load Async #1",
	  "Asynchronously loads an asset stored at path in a Resources folder.",
	  UnityDocsFunction = "Resources.LoadAsync")]
	internal sealed class ResourcesCallLoadAsync0 : ScriptAction
	{
		/// <summary>
		/// Clears any request left from an earlier run, so Update cannot report an old asset as the
		/// new result.
		/// </summary>
		protected override void OnInit(bool stage)
		{
			resourceRequest = null;
			base.OnInit(stage);
		}


		protected override void OnDeinit(bool stage)
		{
			resourceRequest = null;
			base.OnDeinit(stage);
		}

		/// <summary>
		/// When a request is started, this method leaves the node running; completion is reported
		/// by Update.
		/// </summary>
		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			resourceRequest = UnityEngine.Resources.LoadAsync(pathValue);
			// A null request can never complete, so the node fails and finishes at once instead of
			// waiting in Update.
			if (resourceRequest == null)
			{
				success.Value = false;
				result.Value = null;
				SetAsDone();
				return;
			}
		}

		/// <summary>
		/// Polled each frame with the frame time; it does nothing until the request reports isDone.
		/// </summary>
		public override void Update(float dt)
		{
			if (resourceRequest == null || resourceRequest.isDone)
			{
				var assetValue = resourceRequest != null ? resourceRequest.asset : null;
				// Success depends only on whether an asset came back; a finished request with a
				// null asset (for example, when nothing is stored at the path) gives success false
				// and a null result.
				success.Value = assetValue != null;
				result.Value = assetValue;
				base.SetAsDone();
			}
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();

		[ScriptPort("success", "If the loading was successful.")]
		private OutputPort<bool> success = new OutputPort<bool>();
		[ScriptPort("result", "The loaded asset.")]
		private OutputPort<UnityEngine.Object> result = new OutputPort<UnityEngine.Object>();

		/// <summary>
		/// Holds the pending request between OnExecuted and the Update call that completes it.
		/// </summary>
		private UnityEngine.ResourceRequest resourceRequest = null;
	} // class ResourcesCallLoadAsync0

	[ScriptNode("Actions/Unity/Resources/Resources Load Async #2",
	  "Asynchronously loads an asset stored at path in a Resources folder.",
	  UnityDocsFunction = "Resources.LoadAsync")]
	internal sealed class ResourcesCallLoadAsync1 : ScriptAction
	{
		protected override void OnInit(bool stage)
		{
			resourceRequest = null;
			base.OnInit(stage);
		}

		protected override void OnDeinit(bool stage)
		{
			resourceRequest = null;
			base.OnDeinit(stage);
		}

		/// <summary>
		/// Retypes the result port to the requested type so the asset from the async request can be
		/// stored there as is.
		/// </summary>
		protected override void OnModified()
		{
			System.Type systemTypeInstance = type.GetValue();
			if (systemTypeInstance == null)
			{
				systemTypeInstance = typeof(UnityEngine.Object);
			}

			result.ChangeType(systemTypeInstance);
			base.OnModified();
		}

		protected override void OnExecuted()
		{
			var pathValue = path.GetValue();
			// Falls back to UnityEngine.Object as in OnModified, so the loaded asset fits the
			// port.
			var typeValue = type.GetValue() ?? typeof(UnityEngine.Object);
			resourceRequest = UnityEngine.Resources.LoadAsync(pathValue, typeValue);
			// There is no return here, but nothing follows in the method, so the effect matches
			// Load Async #1.
			if (resourceRequest == null)
			{
				success.Value = false;
				result.Value = null;
				base.SetAsDone();
			}
		}

		public override void Update(float dt)
		{
			if (resourceRequest == null || resourceRequest.isDone)
			{
				// The null check guards the asset read when no request exists; otherwise the
				// request's asset, possibly null, becomes the result.
				var assetValue = resourceRequest != null ? resourceRequest.asset : null;
				success.Value = assetValue != null;
				result.Value = assetValue;
				base.SetAsDone();
			}
		}

		[ScriptPort("path", "Pathname of the target folder.")]
		private InputPort<string> path = new InputPort<string>();
		[TypeFilter(AllowArrayTypes = false, SubclassType = typeof(UnityEngine.Object), IncludeSubclassType = true)]
		[ScriptPort("type", "The type parameter.")]
		private InputPort<System.Type> type = new InputPort<System.Type>();

		[ScriptPort("success", "If the loading was successful.")]
		private OutputPort<bool> success = new OutputPort<bool>();
		[ScriptPort("result", "The loaded asset.")]
		private DynamicOutputPort result = new DynamicOutputPort();

		private UnityEngine.ResourceRequest resourceRequest = null;
	} // class ResourcesCallLoadAsync1

	[ScriptNode("Actions/Unity/Resources/Resources Unload Asset",
	  "Unloads assetToUnload from memory.",
	  UnityDocsFunction = "Resources.UnloadAsset")]
	internal sealed class ResourcesCallUnloadAsset : ScriptAction
	{
		protected override void OnExecuted()
		{
			UnityEngine.Resources.UnloadAsset(this.assetToUnload);
			SetAsDone();
		}

		[ScriptPort("assetToUnload", "The asset to unload parameter.")]
		private InputPort<UnityEngine.Object> assetToUnload = new InputPort<UnityEngine.Object>();
	}

	[ScriptNode("Actions/Unity/Resources/Resources Unload Unused Assets",
	  "Unloads assets that are not used.",
	  UnityDocsFunction = "Resources.UnloadUnusedAssets")]
	internal sealed class ResourcesCallUnloadUnusedAssets : ScriptAction
	{
		/// <summary>
		/// Completes as soon as the unload has been started; the returned AsyncOperation is passed
		/// out so later nodes can wait on it or check its progress.
		/// </summary>
		protected override void OnExecuted()
		{
			result.Value = UnityEngine.Resources.UnloadUnusedAssets();
			SetAsDone();
		}

		[ScriptPort("result", "Object on which you can yield to wait until the operation completes.")]
		private OutputPort<UnityEngine.AsyncOperation> result = new OutputPort<UnityEngine.AsyncOperation>();
	} // class ResourcesCallUnloadUnusedAssets
} // namespace CytaZa
