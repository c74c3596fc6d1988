/*
 * Declares one casting node per target type. Each is an empty subclass of the generic casting base
 * with object as the input type. Every one reads an object and outputs it cast to the named type,
 * or null when the cast fails. The attribute on each class gives the menu path and description
 * shown in the node list. A new target type needs only another empty subclass with its own
 * attribute. The target must be a reference type because of the base class's constraints.
 */
using System;
using UnityEngine;

namespace CytaZa
{
  //
  // UnityTypes
  //

  [ScriptNode("Actions/Generic/Casting/To Object", "Casts anything to a Unity Object.")]
  internal sealed class ObjToUnityObjScriptAction : CastingClassScriptActions<object, UnityEngine.Object>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To AudioClip", "Casts anything to an audio clip.")]
  internal sealed class ObjToAudioClipScriptAction : CastingClassScriptActions<object, AudioClip>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To TextAsset", "Casts anything to a text asset.")]
  internal sealed class ObjToTextAssetScriptAction : CastingClassScriptActions<object, TextAsset>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Material", "Casts anything to a material.")]
  internal sealed class ObjToMaterialScriptAction : CastingClassScriptActions<object, Material>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To MeshFilter", "Casts anything to a mesh filter.")]
  internal sealed class ObjToMeshFilterScriptAction : CastingClassScriptActions<object, MeshFilter>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Mesh", "Casts anything to a mesh.")]
  internal sealed class ObjToMeshScriptAction : CastingClassScriptActions<object, Mesh>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To TextMesh", "Casts anything to a text mesh.")]
  internal sealed class ObjToTextMeshScriptAction : CastingClassScriptActions<object, TextMesh>
  {
  }

  /// <summary>
  /// Texture is a base class, so inputs of derived texture types such as Texture2D or RenderTexture
  /// also pass the cast unchanged.
  /// </summary>
  [ScriptNode("Actions/Generic/Casting/To Texture", "Casts anything to a texture.")]
  internal sealed class ObjToTexctureScriptAction : CastingClassScriptActions<object, Texture>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Sprite", "Casts anything to a sprite.")]
  internal sealed class ObjToSpriteScriptAction : CastingClassScriptActions<object, Sprite>
  {
  }

  /// <summary>
  /// Collider is the base of the 3D collider types, so a BoxCollider or MeshCollider input passes.
  /// 2D colliders do not derive from it and give null.
  /// </summary>
  [ScriptNode("Actions/Generic/Casting/To Collider", "Casts anything to a collider.")]
  internal sealed class ObjToColliderScriptAction : CastingClassScriptActions<object, Collider>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Rigidbody", "Casts anything to a rigidbody.")]
  internal sealed class ObjToRigidbodyScriptAction : CastingClassScriptActions<object, Rigidbody>
  {
  }

  /// <summary>
  /// Renderer is the base of the sprite, mesh and skinned mesh renderer types cast by the nodes
  /// below, so all of those inputs also pass here.
  /// </summary>
  [ScriptNode("Actions/Generic/Casting/To Renderer", "Casts anything to a renderer.")]
  internal sealed class ObjToRendererScriptAction : CastingClassScriptActions<object, Renderer>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To SpriteRenderer", "Casts anything to a sprite renderer.")]
  internal sealed class ObjToSpriteRendererScriptAction : CastingClassScriptActions<object, SpriteRenderer>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To MeshRenderer", "Casts anything to a mesh renderer.")]
  internal sealed class ObjToMeshRendererScriptAction : CastingClassScriptActions<object, MeshRenderer>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To SkinnedMeshRenderer", "Casts anything to a skinned mesh renderer.")]
  internal sealed class ObjToSkinnedMeshRendererScriptAction : CastingClassScriptActions<object, SkinnedMeshRenderer>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Animator", "Casts anything to an animator.")]
  internal sealed class ObjToAnimatorScriptAction : CastingClassScriptActions<object, Animator>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Transform", "Casts anything to a transform.")]
  internal sealed class ObjToTransformScriptAction : CastingClassScriptActions<object, Transform>
  {
  }

  /// <summary>
  /// An exact Transform[] passes, and so does an array of a derived element type such as
  /// RectTransform[], by array covariance. A List of transforms or a GameObject[] gives null.
  /// </summary>
  [ScriptNode("Actions/Generic/Casting/To TransformArray", "Casts anything to an array of transforms.")]
  internal sealed class ObjToTransformArrayScriptAction : CastingClassScriptActions<object, Transform[]>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To GameObject", "Casts anything to a game object.")]
  internal sealed class ObjToGameObjectScriptAction : CastingClassScriptActions<object, GameObject>
  {
  }

  /// <summary>
  /// Matches any component subclass, so a Transform or Collider input passes through. A GameObject
  /// input gives null, because 'as' does not look up a component on it.
  /// </summary>
  [ScriptNode("Actions/Generic/Casting/To Component", "Casts anything to a component.")]
  internal sealed class ObjToComponentScriptAction : CastingClassScriptActions<object, Component>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To Actor", "Casts anything to an actor.")]
  internal sealed class ObjToActorScriptAction : CastingClassScriptActions<object, ScriptActor>
  {
  }

  [ScriptNode("Actions/Generic/Casting/To ActorArray", "Casts anything to an array of actors.")]
  internal sealed class ObjToActorArrayScriptAction : CastingClassScriptActions<object, ScriptActor[]>
  {
  }

} // CytaZa
