/*
 * Exposes individual Unity ParticleSystem queries, commands and settings as graph script actions,
 * with one sealed ScriptAction subclass per operation. Each class declares its inputs and outputs
 * as fields tagged with ScriptPort. When the node runs, OnExecuted pulls values from its input
 * ports, acts on the particle system only when one is present, fills any output port, and then
 * calls SetAsDone. Getter nodes write a fixed fallback to their output when no system is supplied,
 * while command and setter nodes skip the call, so every node still reports completion. Nodes
 * share no state; each reads its own ports anew on each execution.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Node that outputs the int returned by GetSafeCollisionEventSize on the connected system, or
    /// 0 when no system is connected.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem SafeCollisionEventSize", 
        @"Gets the safe collision event size from a Particle System.", UnityDocsFunction = "ParticleSystem-safeCollisionEventSize")]
    sealed class ParticleSystemGetSafeCollisionEventSize : ScriptAction
    {
        /// <summary>
        /// The null check in OnExecuted also catches a ParticleSystem that has been destroyed,
        /// because Unity's overloaded == treats destroyed objects as equal to null.
        /// </summary>
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        /// <summary>
        /// Both branches of OnExecuted assign this port, so a downstream node never reads a value
        /// left over from an earlier run of this node.
        /// </summary>
        [ScriptPort("safeCollisionEventSize", "The resulting safe collision event size from the Particle System.")]
        OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                result.Value = _particleSystem.GetSafeCollisionEventSize();
            }
            else
            {
                // A missing system produces 0 rather than an exception, so the graph keeps
                // running; callers that must tell this apart from a real 0 need to check the input
                // themselves.
                result.Value = 0;
            }

            // Reached on both branches, so the node completes whether or not a system was
            // connected.
            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the simulation space from the system's main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem SimulationSpace", 
        @"Gets the simulation space from a Particle System.", UnityDocsFunction = "ParticleSystem-simulationSpace")]
    sealed class ParticleSystemGetSimulationSpace : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("simulationSpace", "The resulting simulation space from the Particle System.")]
        OutputPort<ParticleSystemSimulationSpace> result = new OutputPort<ParticleSystemSimulationSpace>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // Reading a property through the MainModule struct needs no local copy; only the
                // setter nodes further down need one, because they assign through it.
                result.Value = _particleSystem.main.simulationSpace;
            }
            else
            {
                // Local is also a valid real setting, so a downstream node sees the same output
                // for a missing system and for one simulating in local space.
                result.Value = ParticleSystemSimulationSpace.Local;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the start color from the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartColor", 
        @"Gets the start color from a Particle System.", UnityDocsFunction = "ParticleSystem-startColor")]
    sealed class ParticleSystemGetStartColor : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startColor", "The resulting start color from the Particle System.")]
        OutputPort<Color> result = new OutputPort<Color>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // startColor is a MinMaxGradient, and .color returns only its single-color member,
                // so a system set to a gradient or random-color mode does not have its full range
                // reported here.
                result.Value = _particleSystem.main.startColor.color;
            }
            else
            {
                // Color.clear is (0, 0, 0, 0), so a missing system produces fully transparent
                // black rather than white.
                result.Value = Color.clear;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the start delay from the main module as a single float.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartDelay", 
        @"Gets the start delay from a Particle System.", UnityDocsFunction = "ParticleSystem-startDelay")]
    sealed class ParticleSystemGetStartDelay : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startDelay", "The resulting start delay from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // Only the constant member of the MinMaxCurve is read; in curve or random modes
                // the system takes the delay from other members, so this output can differ from
                // what the system really uses.
                result.Value = _particleSystem.main.startDelay.constant;
            }
            else
            {
                // 0.0f for a missing system, the same as a system with no delay.
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the particle start lifetime from the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartLifetime", 
        @"Gets the start lifetime from a Particle System.", UnityDocsFunction = "ParticleSystem-startLifetime")]
    sealed class ParticleSystemGetStartLifetime : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startLifetime", "The resulting start lifetime from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // As with the delay node, only the constant member of the curve is returned, so
                // per-particle random lifetimes are not reflected in this single value.
                result.Value = _particleSystem.main.startLifetime.constant;
            }
            else
            {
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the start rotation from the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartRotation", 
        @"Gets the start rotation from a Particle System.", UnityDocsFunction = "ParticleSystem-startRotation")]
    sealed class ParticleSystemGetStartRotation : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startRotation", "The resulting start rotation from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // MainModule.startRotation works in radians, so a rotation of 90 degrees in the
                // Inspector comes out here as about 1.5708.
                result.Value = _particleSystem.main.startRotation.constant;
            }
            else
            {
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the start size from the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartSize", 
        @"Gets the start size from a Particle System.", UnityDocsFunction = "ParticleSystem-startSize")]
    sealed class ParticleSystemGetStartSize : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startSize", "The resulting start size from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // Reads the uniform start size constant; per-axis start sizes are held elsewhere
                // in the main module and are not read here.
                result.Value = _particleSystem.main.startSize.constant;
            }
            else
            {
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the start speed from the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem StartSpeed", 
        @"Gets the start speed from a Particle System.", UnityDocsFunction = "ParticleSystem-startSpeed")]
    sealed class ParticleSystemGetStartSpeed : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("startSpeed", "The resulting start speed from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // Only the constant member of the speed curve is returned, so the result matches
                // the system only when its start speed is in constant mode.
                result.Value = _particleSystem.main.startSpeed.constant;
            }
            else
            {
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that reads the system's current playback time in seconds.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Get/Get ParticleSystem Time", 
        @"Gets the time from a Particle System.", UnityDocsFunction = "ParticleSystem-time")]
    sealed class ParticleSystemGetTime : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("time", "The resulting time from the Particle System.")]
        OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
                // Read directly from the ParticleSystem rather than through the main module, so it
                // reflects playback progress at the moment the node runs.
                result.Value = _particleSystem.time;
            }
            else
            {
                result.Value = 0.0f;
            }

            SetAsDone();
        }
    }
    
    
    /// <summary>
    /// Node that removes all live particles from one system, using the parameterless Clear
    /// overload.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Clear #1", 
        "Remove all particles in the particle system.",
        UnityDocsFunction="ParticleSystem.Clear")]
    sealed class ParticleSystemCallClear0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // With no braces, this if guards only the next statement (the Clear call), across
                // the blank line; SetAsDone below runs in every case.
                if(particleSystem_ != null)

                particleSystem_.Clear();

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Variant of Clear that also takes a flag choosing whether child particle systems are cleared.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Clear #2", 
        "Remove all particles in the particle system.",
        UnityDocsFunction="ParticleSystem.Clear")]
    sealed class ParticleSystemCallClear1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("withChildren", "Clear all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // The flag is read before the null check, so this port is evaluated even when no
                // system is connected.
                var withChildren_ = withChildren.GetValue();
                if(particleSystem_ != null)

                particleSystem_.Clear(withChildren_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that emits a given number of particles at once with the system's own start settings.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Emit #1", 
        "Emit count particles immediately.",
        UnityDocsFunction="ParticleSystem.Emit")]
    sealed class ParticleSystemCallEmit0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("count", "The count parameter.")]
        InputPort<int> count = new InputPort<int>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var count_ = count.GetValue();
                // Guards only the Emit call below; a missing system skips the emission but still
                // lets the node finish.
                if(particleSystem_ != null)

                particleSystem_.Emit(count_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that emits exactly one particle whose position, velocity, size, lifetime and color come
    /// from the input ports.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Emit #2", 
        "Emit count particles immediately.",
        UnityDocsFunction="ParticleSystem.Emit")]
    sealed class ParticleSystemCallEmit1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("position", "The position parameter.")]
        InputPort<UnityEngine.Vector3> pos = new InputPort<UnityEngine.Vector3>();

        [ScriptPort("velocity", "The velocity parameter.")]
        InputPort<UnityEngine.Vector3> velocity = new InputPort<UnityEngine.Vector3>();

        [ScriptPort("size", "The size parameter.")]
        InputPort<float> size = new InputPort<float>();

        [ScriptPort("lifetime", "The lifetime parameter.")]
        InputPort<float> lifetime = new InputPort<float>();

        [ScriptPort("color", "The color parameter.")]
        InputPort<UnityEngine.Color32> color = new InputPort<UnityEngine.Color32>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var pos_ = pos.GetValue();
                var velocity_ = velocity.GetValue();
                var size_ = size.GetValue();
                var lifetime_ = lifetime.GetValue();
                var color_ = color.GetValue();

                // The EmitParams is built from the ports before the null check, so every input is
                // read even when no system is connected.
                var eP = new ParticleSystem.EmitParams { };
                // Each field set on EmitParams overrides the system's own start value for this
                // particle only; fields left unset, such as rotation, keep the system settings.
                eP.position = pos_;
                eP.velocity = velocity_;
                eP.startSize = size_;
                eP.startLifetime = lifetime_;
                // The port carries a Color32, so components run from 0 to 255 rather than the 0 to
                // 1 floats of Color.
                eP.startColor = color_;

                // The count is fixed at 1, so each execution adds exactly one particle regardless
                // of the other inputs.
                if(particleSystem_ != null)
                    particleSystem_.Emit(eP, 1);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that does nothing at run time and always reports a warning.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Emit #3", 
        "Emit count particles immediately.",
        UnityDocsFunction="ParticleSystem.Emit")]
    sealed class ParticleSystemCallEmit2 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("particle", "The particle parameter.")]
        InputPort<ParticleSystem.Particle> particle = new InputPort<ParticleSystem.Particle>();
        
        protected override void OnExecuted()
        {
            // Completes at once without reading the system or particle ports, so running this node
            // leaves the particle system untouched.
            SetAsDone();
        }
        /// <summary>
        /// Any warning from the base class takes precedence and is returned with its own parameter
        /// and text.
        /// </summary>
        protected override bool EvaluateWarnings(out string errorParam, out string errorText)
        {
            if(base.EvaluateWarnings(out errorParam, out errorText) == true)
                return true;
            
            // No particular port is named for this warning.
            errorParam = null;

            errorText = "This is no longer supported in Unity.";

            // Returns true whatever the node's inputs, so this warning appears in every
            // configuration.
            return true;
        }
    }
    
    /// <summary>
    /// Node that asks whether the system still has live particles or will still produce more, using
    /// the overload without arguments.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Is Alive #1", 
        "Does the system have any live particles (or will produce more)?",
        UnityDocsFunction="ParticleSystem.IsAlive")]
    sealed class ParticleSystemCallIsAlive0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("result", "True if the particle system is still \"alive\", false if the particle system is done emitting particles and all particles are dead.")]
        OutputPort<bool> result = new OutputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // The if/else makes a missing system produce false (default(bool)), the same
                // answer as a finished system, so a loop that waits on this output ends when the
                // system is missing.
                if(particleSystem_ != null)

                {
                    // The parameterless IsAlive leaves the child-system choice at the library's
                    // default.
                    bool inner_result = particleSystem_.IsAlive();
                    result.Value = inner_result;
                }
                else
                    result.Value = default(bool);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// IsAlive variant in which the caller decides whether child systems count toward being alive.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Is Alive #2", 
        "Does the system have any live particles (or will produce more)?",
        UnityDocsFunction="ParticleSystem.IsAlive")]
    sealed class ParticleSystemCallIsAlive1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("withChildren", "Check all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();

        [ScriptPort("result", "True if the particle system is still \"alive\", false if the particle system is done emitting particles and all particles are dead.")]
        OutputPort<bool> result = new OutputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var withChildren_ = withChildren.GetValue();
                if(particleSystem_ != null)

                {
                    // When withChildren is true, a parent with no live particles can still report
                    // true while one of its children is active.
                    bool inner_result = particleSystem_.IsAlive(withChildren_);
                    result.Value = inner_result;
                }
                else
                    result.Value = default(bool);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that pauses playback of one system with the parameterless Pause overload.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Pause #1", 
        "Pauses playing the particle system.",
        UnityDocsFunction="ParticleSystem.Pause")]
    sealed class ParticleSystemCallPause0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // A missing system skips the Pause call; the node still completes below.
                if(particleSystem_ != null)

                particleSystem_.Pause();

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Pause variant that lets the caller choose whether child systems are paused too.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Pause #2", 
        "Pauses playing the particle system.",
        UnityDocsFunction="ParticleSystem.Pause")]
    sealed class ParticleSystemCallPause1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("withChildren", "Pause all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var withChildren_ = withChildren.GetValue();
                // The flag was already read above, so the port is evaluated even when this guard
                // skips the call.
                if(particleSystem_ != null)

                particleSystem_.Pause(withChildren_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that starts playback of one system with the parameterless Play overload.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Play #1", 
        "Plays the particle system.",
        UnityDocsFunction="ParticleSystem.Play")]
    sealed class ParticleSystemCallPlay0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // Only the Play call depends on this check; SetAsDone runs afterward in either
                // case.
                if(particleSystem_ != null)

                particleSystem_.Play();

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Play variant that lets the caller choose whether child systems start playing too.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Play #2", 
        "Plays the particle system.",
        UnityDocsFunction="ParticleSystem.Play")]
    sealed class ParticleSystemCallPlay1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("withChildren", "Play all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var withChildren_ = withChildren.GetValue();
                // Passing false starts only this system and leaves any child systems in their
                // current state.
                if(particleSystem_ != null)

                particleSystem_.Play(withChildren_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that fast-forwards the system by t seconds and then pauses it, with a caller-chosen
    /// child flag; restart is left at the library default.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Simulate #1", 
        "Fastforwards the particle system by simulating particles over given period of time, then pauses it.",
        UnityDocsFunction="ParticleSystem.Simulate")]
    sealed class ParticleSystemCallSimulate0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("t", "Time to fastforward the particle system.")]
        InputPort<float> t = new InputPort<float>();
        
        [ScriptPort("withChildren", "Fastforward all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var t_ = t.GetValue();
                var withChildren_ = withChildren.GetValue();
                // When a system is present, all inputs go to the two-argument Simulate overload;
                // otherwise nothing is simulated.
                if(particleSystem_ != null)

                particleSystem_.Simulate(t_, withChildren_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Simulate variant that takes only the time step and leaves both the child and restart choices
    /// at their library defaults.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Simulate #2", 
        "Fastforwards the particle system by simulating particles over given period of time, then pauses it.",
        UnityDocsFunction="ParticleSystem.Simulate")]
    sealed class ParticleSystemCallSimulate1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("t", "Time to fastforward the particle system.")]
        InputPort<float> t = new InputPort<float>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var t_ = t.GetValue();
                // t is passed straight through; the node applies no clamp, so a zero or negative
                // value goes to the library unchanged.
                if(particleSystem_ != null)

                particleSystem_.Simulate(t_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Simulate variant that exposes all three choices: time step, child systems and restart.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Simulate #3", 
        "Fastforwards the particle system by simulating particles over given period of time, then pauses it.",
        UnityDocsFunction="ParticleSystem.Simulate")]
    sealed class ParticleSystemCallSimulate2 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("t", "Time to fastforward the particle system.")]
        InputPort<float> t = new InputPort<float>();
        
        [ScriptPort("withChildren", "Fastforward all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        [ScriptPort("restart", "Restart and start from the beginning.")]
        InputPort<bool> restart = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var t_ = t.GetValue();
                var withChildren_ = withChildren.GetValue();
                var restart_ = restart.GetValue();
                // With restart true the system is reset before simulating, so for example t = 2
                // gives the state two seconds after a fresh start; with restart false the two
                // seconds are added to its current state.
                if(particleSystem_ != null)

                particleSystem_.Simulate(t_, withChildren_, restart_);

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Node that stops one system with the parameterless Stop overload.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Stop #1", 
        "Stops playing the particle system.",
        UnityDocsFunction="ParticleSystem.Stop")]
    sealed class ParticleSystemCallStop0 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                // Only the Stop call is guarded; a missing system lets the node complete with no
                // effect.
                if(particleSystem_ != null)

                particleSystem_.Stop();

            

            SetAsDone();
        }
    }
    
    /// <summary>
    /// Stop variant that lets the caller choose whether child systems stop as well.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/ParticleSystem Stop #2", 
        "Stops playing the particle system.",
        UnityDocsFunction="ParticleSystem.Stop")]
    sealed class ParticleSystemCallStop1 : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("withChildren", "Stop all child particle systems as well.")]
        InputPort<bool> withChildren = new InputPort<bool>();
        
        protected override void OnExecuted()
        {
                var particleSystem_ = particleSystem.GetValue();
                var withChildren_ = withChildren.GetValue();
                // The flag is forwarded unchanged to Stop(bool), which applies the library's
                // default stop behavior for existing particles.
                if(particleSystem_ != null)

                particleSystem_.Stop(withChildren_);

            

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that sets the emission module's rate over time from a float input.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem EmissionRate", 
        @"Sets the emission rate on a Particle System.", UnityDocsFunction = "ParticleSystem-emissionRate")]
    sealed class ParticleSystemSetEmissionRate : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("emissionRate", "The emission rate value to set for the Particle System.")]
        InputPort<float> emissionRate = new InputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
				// C# does not allow assigning a member of a struct returned by a property, so the
				// module handle is copied to a local first; because the module is a view onto the
				// system's native data, the assignment through this copy still changes the system.
				var emission = _particleSystem.emission;
				// The float converts implicitly to a constant-mode MinMaxCurve, replacing any
				// curve set before; for example, 10 gives a steady 10 particles per second.
				emission.rateOverTime = emissionRate.GetValue();
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that switches the emission module on or off.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem EnableEmission", 
        @"Sets the enable emission on a Particle System.", UnityDocsFunction = "ParticleSystem-enableEmission")]
    sealed class ParticleSystemSetEnableEmission : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("enableEmission", "The enable emission value to set for the Particle System.")]
        InputPort<bool> enableEmission = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
				var emission = _particleSystem.emission;
				// Assigning through the local module copy writes to the live system; false stops
				// new particles from being emitted by the module but leaves existing ones alive.
				emission.enabled = enableEmission.GetValue();
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that sets the gravity modifier in the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem GravityModifier", 
        @"Sets the gravity modifier on a Particle System.", UnityDocsFunction = "ParticleSystem-gravityModifier")]
    sealed class ParticleSystemSetGravityModifier : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("gravityModifier", "The gravity modifier value to set for the Particle System.")]
        InputPort<float> gravityModifier = new InputPort<float>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
				// Same local-copy pattern as the emission setters; assigning main.gravityModifier
				// directly on the property would not compile.
				var main = _particleSystem.main;
				// The value scales the physics gravity applied to particles; for example, 0.5
				// gives half of it, and 0 turns gravity off for this system.
				main.gravityModifier = gravityModifier.GetValue();
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that turns looping on or off in the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem Loop", 
        @"Sets the loop on a Particle System.", UnityDocsFunction = "ParticleSystem-loop")]
    sealed class ParticleSystemSetLoop : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("loop", "The loop value to set for the Particle System.")]
        InputPort<bool> loop = new InputPort<bool>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
				var main = _particleSystem.main;
				// Setting loop to false on a playing system lets it finish its current cycle and
				// then stop emitting.
				main.loop = loop.GetValue();
            }

            SetAsDone();
        }
    }
    /// <summary>
    /// Node that sets the particle cap in the main module.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Particles/ParticleSystem/Set/Set ParticleSystem MaxParticles", 
        @"Sets the max particles on a Particle System.", UnityDocsFunction = "ParticleSystem-maxParticles")]
    sealed class ParticleSystemSetMaxParticles : ScriptAction
    {
        [ScriptPort("particleSystem", "The Particle System.")]
        InputPort<ParticleSystem> particleSystem = new InputPort<ParticleSystem>();

        [ScriptPort("maxParticles", "The max particles value to set for the Particle System.")]
        InputPort<int> maxParticles = new InputPort<int>();

        protected override void OnExecuted()
        {
            var _particleSystem = particleSystem.GetValue();
            if (_particleSystem != null)
            {
				var main = _particleSystem.main;
				// The int goes to main.maxParticles through the local module copy; once the system
				// holds that many live particles, further emission is held back until some expire.
				main.maxParticles = maxParticles.GetValue();
            }

            SetAsDone();
        }
    }
}
