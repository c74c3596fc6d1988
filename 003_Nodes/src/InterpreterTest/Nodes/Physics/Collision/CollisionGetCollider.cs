using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Gets the collider from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision Collider", "Gets the collider from a Collision.", UnityDocsFunction = "Collision-collider")]
	internal sealed class CollisionGetCollider : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting collider from the Collision.
		/// </summary>
		[ScriptPort("collider", "The resulting collider from the Collision.")] private OutputPort<Collider> result = new OutputPort<Collider>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.collider : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the contacts from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision Contacts", "Gets the contacts from a Collision.", UnityDocsFunction = "Collision-contacts")]
	internal sealed class CollisionGetContacts : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting contacts from the Collision.
		/// </summary>
		[ScriptPort("contacts", "The resulting contacts from the Collision.")] private OutputPort<ContactPoint[]> result = new OutputPort<ContactPoint[]>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.contacts : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the game object from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision GameObject", "Gets the game object from a Collision.", UnityDocsFunction = "Collision-gameObject")]
	internal sealed class CollisionGetGameObject : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting game object from the Collision.
		/// </summary>
		[ScriptPort("gameObject", "The resulting game object from the Collision.")] private OutputPort<GameObject> result = new OutputPort<GameObject>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.gameObject : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the relative velocity from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision RelativeVelocity", "Gets the relative velocity from a Collision.", UnityDocsFunction = "Collision-relativeVelocity")]
	internal sealed class CollisionGetRelativeVelocity : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting relative velocity from the Collision.
		/// </summary>
		[ScriptPort("relativeVelocity", "The resulting relative velocity from the Collision.")] private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.relativeVelocity : Vector3.zero;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the rigidbody from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision Rigidbody", "Gets the rigidbody from a Collision.", UnityDocsFunction = "Collision-rigidbody")]
	internal sealed class CollisionGetRigidbody : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting rigidbody from the Collision.
		/// </summary>
		[ScriptPort("rigidbody", "The resulting rigidbody from the Collision.")] private OutputPort<Rigidbody> result = new OutputPort<Rigidbody>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.rigidbody : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the transform from a Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision/Get Collision Transform", "Gets the transform from a Collision.", UnityDocsFunction = "Collision-transform")]
	internal sealed class CollisionGetTransform : ScriptAction
	{
		/// <summary>
		/// The Collision.
		/// </summary>
		[ScriptPort("collision", "The Collision.")] private InputPort<Collision> collision = new InputPort<Collision>();

		/// <summary>
		/// The resulting transform from the Collision.
		/// </summary>
		[ScriptPort("transform", "The resulting transform from the Collision.")] private OutputPort<Transform> result = new OutputPort<Transform>();

		protected override void OnExecuted()
		{
			var col = collision.GetValue();
			result.Value = (col != null) ? col.transform : null;
			SetAsDone();
		}
	}
}
