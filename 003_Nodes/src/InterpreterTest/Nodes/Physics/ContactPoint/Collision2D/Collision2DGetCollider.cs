using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Gets the collider from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D Collider", "Gets the collider from a 2D Collision.", UnityDocsFunction = "Collision2D-collider")]
	internal sealed class Collision2DGetCollider : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting collider from the Collision 2D.
		/// </summary>
		[ScriptPort("collider", "The resulting collider from the Collision 2D.")] private OutputPort<Collider2D> result = new OutputPort<Collider2D>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.collider : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the contacts from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D Contacts", "Gets the contacts from a 2D Collision.", UnityDocsFunction = "Collision2D-contacts")]
	internal sealed class Collision2DGetContacts : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting contacts from the Collision 2D.
		/// </summary>
		[ScriptPort("contacts", "The resulting contacts from the Collision 2D.")] private OutputPort<ContactPoint2D[]> result = new OutputPort<ContactPoint2D[]>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.contacts : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the game object from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D GameObject", "Gets the game object from a 2D Collision.", UnityDocsFunction = "Collision2D-gameObject")]
	internal sealed class Collision2DGetGameObject : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting game object from the Collision 2D.
		/// </summary>
		[ScriptPort("gameObject", "The resulting game object from the Collision 2D.")] private OutputPort<GameObject> result = new OutputPort<GameObject>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.gameObject : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the relative velocity from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D RelativeVelocity", "Gets the relative velocity from a 2D Collision.", UnityDocsFunction = "Collision2D-relativeVelocity")]
	internal sealed class Collision2DGetRelativeVelocity : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting relative velocity from the Collision 2D.
		/// </summary>
		[ScriptPort("relativeVelocity", "The resulting relative velocity from the Collision 2D.")] private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.relativeVelocity : Vector2.zero;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the rigidbody from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D Rigidbody", "Gets the rigidbody from a 2D Collision.", UnityDocsFunction = "Collision2D-rigidbody")]
	internal sealed class Collision2DGetRigidbody : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting rigidbody from the Collision 2D.
		/// </summary>
		[ScriptPort("rigidbody", "The resulting rigidbody from the Collision 2D.")] private OutputPort<Rigidbody2D> result = new OutputPort<Rigidbody2D>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.rigidbody : null;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the transform from a 2D Collision.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/Collision2D/Get Collision2D Transform", "Gets the transform from a 2D Collision.", UnityDocsFunction = "Collision2D-transform")]
	internal sealed class Collision2DGetTransform : ScriptAction
	{
		/// <summary>
		/// The Collision 2D.
		/// </summary>
		[ScriptPort("collision2D", "The Collision 2D.")] private InputPort<Collision2D> collision2D = new InputPort<Collision2D>();

		/// <summary>
		/// The resulting transform from the Collision 2D.
		/// </summary>
		[ScriptPort("transform", "The resulting transform from the Collision 2D.")] private OutputPort<Transform> result = new OutputPort<Transform>();

		protected override void OnExecuted()
		{
			var collision = collision2D.GetValue();
			result.Value = (collision != null) ? collision.transform : null;
			SetAsDone();
		}
	}
}
