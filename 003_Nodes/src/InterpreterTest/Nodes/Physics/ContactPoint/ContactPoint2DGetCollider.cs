using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Gets the collider from a 2D Contact Point.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/ContactPoint2D/Get ContactPoint2D Collider", "Gets the collider from a 2D Contact Point.", UnityDocsFunction = "ContactPoint2D-collider")]
	internal sealed class ContactPoint2DGetCollider : ScriptAction
	{
		/// <summary>
		/// The Contact Point 2D.
		/// </summary>
		[ScriptPort("contactPoint2D", "The Contact Point 2D.")] private InputPort<ContactPoint2D> contactPoint2D = new InputPort<ContactPoint2D>();

		/// <summary>
		/// The resulting collider from the Contact Point 2D.
		/// </summary>
		[ScriptPort("collider", "The resulting collider from the Contact Point 2D.")] private OutputPort<Collider2D> result = new OutputPort<Collider2D>();

		protected override void OnExecuted()
		{
			var cp2d = contactPoint2D.GetValue();
			result.Value = cp2d.collider;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the normal from a 2D Contact Point.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/ContactPoint2D/Get ContactPoint2D Normal", "Gets the normal from a 2D Contact Point.", UnityDocsFunction = "ContactPoint2D-normal")]
	internal sealed class ContactPoint2DGetNormal : ScriptAction
	{
		/// <summary>
		/// The Contact Point 2D.
		/// </summary>
		[ScriptPort("contactPoint2D", "The Contact Point 2D.")] private InputPort<ContactPoint2D> contactPoint2D = new InputPort<ContactPoint2D>();

		/// <summary>
		/// The resulting normal from the Contact Point 2D.
		/// </summary>
		[ScriptPort("normal", "The resulting normal from the Contact Point 2D.")] private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var cp2d = contactPoint2D.GetValue();
			result.Value = cp2d.normal;
			SetAsDone();
		}
	}

	/// <summary>
	/// Gets the other collider from a 2D Contact Point.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/ContactPoint2D/Get ContactPoint2D OtherCollider", "Gets the other collider from a 2D Contact Point.", UnityDocsFunction = "ContactPoint2D-otherCollider")]
	internal sealed class ContactPoint2DGetOtherCollider : ScriptAction
	{
		/// <summary>
		/// The Contact Point 2D.
		/// </summary>
		[ScriptPort("contactPoint2D", "The Contact Point 2D.")] private InputPort<ContactPoint2D> contactPoint2D = new InputPort<ContactPoint2D>();

		/// <summary>
		/// The resulting other collider from the Contact Point 2D.
		/// </summary>
		[ScriptPort("otherCollider", "The resulting other collider from the Contact Point 2D.")] private OutputPort<Collider2D> result = new OutputPort<Collider2D>();

		protected override void OnExecuted()
		{
			var cp2d = contactPoint2D.GetValue();
			result.Value = cp2d.otherCollider;
			SetAsDone();
		}
	}
	
	/// <summary>
	/// Gets the point from a 2D Contact Point.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/ContactPoint2D/Get ContactPoint2D Point", "Gets the point from a 2D Contact Point.", UnityDocsFunction = "ContactPoint2D-point")]
	internal sealed class ContactPoint2DGetPoint : ScriptAction
	{
		/// <summary>
		/// The Contact Point 2D.
		/// </summary>
		[ScriptPort("contactPoint2D", "The Contact Point 2D.")] private InputPort<ContactPoint2D> contactPoint2D = new InputPort<ContactPoint2D>();

		/// <summary>
		/// The resulting point from the Contact Point 2D.
		/// </summary>
		[ScriptPort("point", "The resulting point from the Contact Point 2D.")] private OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
		{
			var cp2d = contactPoint2D.GetValue();
			result.Value = cp2d.point;
			SetAsDone();
		}
	}
}
