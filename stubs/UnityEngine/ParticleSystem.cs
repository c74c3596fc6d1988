// Part of the Unity stand-in: ParticleSystem. Nothing is simulated or drawn: the system keeps its main and emission
// settings and its play state; its time runs with the frames while it plays (scaled time, times simulationSpeed) and a
// system that does not loop stops at its duration. Emitted particles count until their start lifetime has passed.
// It comes with its ParticleSystemRenderer, as in Unity.
// A system set to play on awake starts playing when it is first used on an active GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed partial class ParticleSystem : Component
	{
		#region Modules and values

		public partial struct Particle
		{
		}

		/// <summary>A value that is a constant (the curve and random modes are not used by the project).</summary>
		public partial struct MinMaxCurve
		{
			private float m_ConstantMin;
			private float m_ConstantMax;

			public MinMaxCurve(float constant) { m_ConstantMin = 0f; m_ConstantMax = constant; }
			public MinMaxCurve(float min, float max) { m_ConstantMin = min; m_ConstantMax = max; }

			public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
			public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
			public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		/// <summary>A colour that is a constant.</summary>
		public partial struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }

			public Color color { get; set; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		/// <summary>The main settings; a view on the system, so setting a value sets it on the system.</summary>
		public partial struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system) { m_System = system; }

			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
			public MinMaxCurve startDelay { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
			public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
			public MinMaxCurve gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_System.m_SimulationSpace; } set { m_System.m_SimulationSpace = value; } }
			public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
			public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = Math.Max(value, 0); } }
		}

		/// <summary>The emission settings; a view on the system.</summary>
		public partial struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
		}

		/// <summary>What Emit overrides for the particles it makes.</summary>
		public partial struct EmitParams
		{
			internal bool m_LifetimeSet;
			private float m_StartLifetime;

			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float startSize { get; set; }
			public Color32 startColor { get; set; }
			public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; m_LifetimeSet = true; } }
		}

		#endregion

		private float m_Duration = 5f;
		private bool m_Loop = true;
		private bool m_PlayOnAwake = true;
		private MinMaxCurve m_StartDelay = 0f;
		private MinMaxCurve m_StartLifetime = 5f;
		private MinMaxCurve m_StartSpeed = 5f;
		private MinMaxCurve m_StartSize = 1f;
		private MinMaxCurve m_StartRotation = 0f;
		private MinMaxGradient m_StartColor = Color.white;
		private MinMaxCurve m_GravityModifier = 0f;
		private ParticleSystemSimulationSpace m_SimulationSpace;
		private float m_SimulationSpeed = 1f;
		private int m_MaxParticles = 1000;
		private bool m_EmissionEnabled = true;
		private MinMaxCurve m_RateOverTime = 10f;

		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_StartedAt;
		private bool m_Woken;
		private List<float> m_ParticleDeaths = new List<float>();

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);
		public uint randomSeed { get; set; }

		public bool isPlaying { get { Advance(); return m_Playing && !m_Paused; } }
		public bool isPaused { get { Advance(); return m_Paused; } }
		public bool isStopped { get { Advance(); return !m_Playing && !m_Paused; } }

		/// <summary>The playback position in seconds.</summary>
		public float time { get { Advance(); return m_Time; } set { Advance(); m_Time = Math.Max(value, 0f); } }

		public int particleCount
		{
			get
			{
				float now = Time.time;
				m_ParticleDeaths.RemoveAll(death => death <= now);
				return m_ParticleDeaths.Count;
			}
		}

		private void Advance()
		{
			float now = Time.time;
			if (!m_Woken && gameObject.activeInHierarchy)
			{
				m_Woken = true;
				if (m_PlayOnAwake) { m_Playing = true; m_StartedAt = now; }
			}
			if (m_Playing && !m_Paused)
			{
				m_Time += (now - m_StartedAt) * m_SimulationSpeed;
				if (m_Time >= m_Duration)
				{
					if (m_Loop && m_Duration > 0f) m_Time %= m_Duration;
					else { m_Time = m_Duration; m_Playing = false; }
				}
			}
			m_StartedAt = now;
		}

		private IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (!ps.m_Playing) ps.m_Time = 0f;
				ps.m_Playing = true;
				ps.m_Paused = false;
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.m_Playing = false;
				ps.m_Paused = false;
				ps.m_Time = 0f;
			}
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.m_Paused = true;
			}
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps.m_ParticleDeaths.Clear();
		}

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps.isPlaying || ps.particleCount > 0) return true;
			}
			return false;
		}

		/// <summary>Moves the playback on by t seconds and leaves the system paused there (from the start if restart).</summary>
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (restart) ps.m_Time = 0f;
				ps.m_Time += t;
				if (ps.m_Time >= ps.m_Duration) ps.m_Time = ps.m_Loop && ps.m_Duration > 0f ? ps.m_Time % ps.m_Duration : ps.m_Duration;
				ps.m_Playing = true;
				ps.m_Paused = true;
			}
		}

		public void Emit(int count) { EmitParticles(count, m_StartLifetime.constant); }
		public void Emit(EmitParams emitParams, int count) { EmitParticles(count, emitParams.m_LifetimeSet ? emitParams.startLifetime : m_StartLifetime.constant); }

		private void EmitParticles(int count, float lifetime)
		{
			int room = m_MaxParticles - particleCount;
			for (int i = 0; i < Math.Min(count, room); i++) m_ParticleDeaths.Add(Time.time + lifetime);
		}

		/// <summary>The size an array needs for GetCollisionEvents: no collisions are simulated, so 0.</summary>
		public int GetSafeCollisionEventSize() { return 0; }
	}
}
