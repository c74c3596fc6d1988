/*
 * A component that grows a resource's parent transform from zero to full scale on spawn, or
 * shrinks it to zero on despawn, while a particle effect plays. It subscribes to
 * ResourceEventManager for as long as it exists. Once all resources have loaded, it finds a
 * ParticleSystem under particleEffectParent and allows playing. PlaySpawnEffect starts an
 * animation that Update advances each frame, and when it finishes, listeners are told the
 * direction. A ResourcePrefabSpawnBounds child, if present, decides when the parent first drops to
 * zero scale.
 */
using UnityEngine;

namespace ResourceManager.Components
{
	using Events;

	/// <summary>
	/// Handles the effects played on spawning or despawning a resource.
	/// </summary>
	[AddComponentMenu("SolvoVex/Resource Manager/Resource Spawn Effect")]
	public sealed class ResourceSpawnEffect : MonoBehaviour, IResourceEventsSubscriber
	{
		/// <summary>
		/// The spawn argument is true when a grow animation finished and false when a shrink
		/// animation finished.
		/// </summary>
		public delegate void FinishedPlayingEffectDelegate(bool spawn);

		/// <summary>
		/// Scale change per second. At 60 fps a spawn step adds about 0.025, so the scale reaches 1
		/// in about 40 frames (about 0.67 s). A despawn step removes about 0.042, so shrinking
		/// takes about 0.4 s.
		/// </summary>
		private const float SpawnSpeed = 1.5f;
		private const float DespawnSpeed = 2.5f;

		private const float SpawnDestinationScale = 1.0f;
		private const float DespawnDestinationScale = 0.0f;

		/// <summary>
		/// The parent transform of the spawning resource.
		/// </summary>
		[SerializeField, Tooltip("The parent transform of the spawning resource.")]
		private Transform resourceParent;

		/// <summary>
		/// The parent transform of the particle effect to play when spawning and despawning the resource.
		/// </summary>
		[SerializeField, Tooltip("The parent transform of the particle effect to play when spawning and despawning the resource.")]
		private Transform particleEffectParent;

		private ParticleSystem particleEffect;
		/// <summary>
		/// False until a particle system is found, false again while an animation runs, and set
		/// back to true when the animation ends.
		/// </summary>
		private bool canPlayEffect = false;
		private bool isSpawn = true;
		private bool isPlayingEffect = false;
		/// <summary>
		/// Each animation starts from the current value, so a despawn requested at scale 0 finishes
		/// on the next Update.
		/// </summary>
		private float scaleModifier = 0.0f;
		private ResourcePrefabSpawnBounds resourceSpawnBounds;

		private FinishedPlayingEffectDelegate onFinishedPlayingEffect;

		/// <summary>
		/// Defines the parent transform of the spawning resource.
		/// </summary>
		public Transform ResourceParent
		{
			get { return this.resourceParent; }
			set { this.resourceParent = value; }
		}

		/// <summary>
		/// Defines the parent transform of the particle effect to play when spawning and despawning the resource.
		/// </summary>
		public Transform ParticleEffectParent
		{
			get { return this.particleEffectParent; }
			set { this.particleEffectParent = value; }
		}

		public bool CanPlayEffect
		{
			get { return this.canPlayEffect; }
		}

		public event FinishedPlayingEffectDelegate OnFinishedPlayingEffect
		{
			add { this.onFinishedPlayingEffect += value; }
			remove { this.onFinishedPlayingEffect -= value; }
		}

		/// <summary>
		/// Starts an animation only when allowed, and returns whether it did. The error is logged
		/// whenever no particle system has been found yet, including before OnAllResourcesLoaded
		/// has run.
		/// </summary>
		public bool PlaySpawnEffect(bool spawn)
		{
			if (this.canPlayEffect)
			{
				this.isSpawn = spawn;
				this.canPlayEffect = false;
				this.particleEffect.Play();
				this.isPlayingEffect = true;
				return true;
			}

			if (this.particleEffect == null)
			{
				Debug.LogErrorFormat(this.gameObject, "The given particle effect parent has no ParticleSystem component, unable to play spawn effect.");
			}

			return false;
		}

		void IResourceEventsSubscriber.OnAllResourcesLoaded()
		{
			// particleEffectParent must be assigned. The search includes that transform itself as
			// well as its children.
			this.particleEffect = this.particleEffectParent.GetComponentInChildren<ParticleSystem>();
			if (this.particleEffect != null)
			{
				this.canPlayEffect = true;
			}
		}

		void IResourceEventsSubscriber.OnResourceFailedToLoad(ResourceBehaviour behaviour, Resource resource, Transform parent)
		{
		}

		void IResourceEventsSubscriber.OnResourceLoaded(ResourceBehaviour behaviour, Resource resource, Transform parent, Object spawnedObject)
		{
			// Runs only while no spawn bounds are known. Start usually finds them already, which
			// keeps this from subscribing twice. Here the parent is set to full scale until the
			// bounds report that they have finished.
			if (this.resourceSpawnBounds == null)
			{
				this.resourceSpawnBounds = this.gameObject.GetComponentInChildren<ResourcePrefabSpawnBounds>();
				if (this.resourceSpawnBounds != null)
				{
					this.resourceParent.transform.localScale = Vector3.one;
					this.resourceSpawnBounds.OnFinishedSpawning += this.OnFinishedSpawnBounds;
				}
			}
		}

		void IResourceEventsSubscriber.OnResourcesLoadingProgress(float progress)
		{
		}

		/// <summary>
		/// Drops the resource to zero scale once the spawn bounds have finished, so a spawn effect
		/// can then grow it.
		/// </summary>
		private void OnFinishedSpawnBounds()
		{
			this.resourceParent.transform.localScale = Vector3.zero;
		}

		private void Awake()
		{
			// Pairs with the Unsubscribe call in OnDestroy, so the manager keeps no reference
			// after this component is destroyed.
			ResourceManager.Events.ResourceEventManager.Subscribe(this);
		}

		private void OnDestroy()
		{
			ResourceManager.Events.ResourceEventManager.Unsubscribe(this);
		}

		private void Start()
		{
			// Without spawn bounds, the resource is hidden at zero scale right away and no event
			// is subscribed.
			this.resourceSpawnBounds = this.gameObject.GetComponentInChildren<ResourcePrefabSpawnBounds>();
			if (this.resourceSpawnBounds == null)
			{
				this.resourceParent.transform.localScale = Vector3.zero;
				return;
			}

			this.resourceSpawnBounds.OnFinishedSpawning += this.OnFinishedSpawnBounds;
		}

		private void Update()
		{
			if (this.isPlayingEffect)
			{
				if (this.isSpawn)
				{
					// Mathf.Lerp clamps v to the range 0 to 1, so the scale settles exactly at 1.
					// The frame after that, the animation finishes.
					if (scaleModifier < 1f)
					{
						float v = this.scaleModifier + Time.deltaTime * SpawnSpeed;
						this.scaleModifier = Mathf.Lerp(0.0f, SpawnDestinationScale, v);
						this.resourceParent.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
					}
					else
					{
						// Finishing allows another play and then notifies the listeners.
						this.canPlayEffect = true;
						this.isPlayingEffect = false;

						if (this.onFinishedPlayingEffect != null)
						{
							this.onFinishedPlayingEffect(true);
						}
					}
				}
				else
				{
					if (this.scaleModifier > 0f)
					{
						// Clamping stops the scale at exactly 0, and the next frame finishes the
						// despawn.
						float v = this.scaleModifier - Time.deltaTime * DespawnSpeed;
						this.scaleModifier = Mathf.Lerp(DespawnDestinationScale, SpawnDestinationScale, v);
						this.resourceParent.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
					}
					else
					{
						this.canPlayEffect = true;
						this.isPlayingEffect = false;

						if (this.onFinishedPlayingEffect != null)
						{
							this.onFinishedPlayingEffect(false);
						}
					}
				}
			}
		}
	}
}
