/*
 * Exposes an animation-curve sample and Unity's global QualitySettings as script graph nodes. Each
 * node reads its inputs when OnExecuted runs, makes one Unity call or property access, writes its
 * result port if it has one, and then calls SetAsDone. Getters assign result.Value before
 * SetAsDone, so the output is already filled in when the node completes. Setters write straight
 * into the global QualitySettings, so every later reader of those settings sees the change.
 * Several settings have both a Get and a Set node, while others are offered only as Get nodes.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Graphics/Animation/Animation Curve Evaluate", "Evaluates a sample from an animation curve.", UnityDocsFunction="AnimationCurve.Evaluate")]
    internal sealed class AnimationCurveEvaluateScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The curve is read from its port once and reused for both the null test and the
            // evaluation.
            AnimationCurve animCurveValue = animCurve.GetValue();

            // With no curve, time passes through unchanged. Inside [0,1] this matches the default
            // Linear(0,0,1,1) curve, so time 0.25 gives 0.25 either way. Outside that range the
            // null path still returns time itself, so 2 gives 2, while a real curve's output there
            // depends on its wrap settings.
            if (animCurveValue != null)
            {
                result.Value = animCurveValue.Evaluate(time.GetValue());
            }
            else
            {
                result.Value = time.GetValue();
            }
            
            SetAsDone();
        }

        /// <summary>
        /// The default curve maps 0 to 0 and 1 to 1 linearly, so an unwired curve port behaves as
        /// an identity over that interval.
        /// </summary>
        [ScriptPort("animCurve", "The animation curve.")]
        private InputPort<AnimationCurve> animCurve = new InputPort<AnimationCurve>(AnimationCurve.Linear(0f, 0f, 1f, 1f));

        [ScriptPort("time", "The time.")]
        private InputPort<float> time = new InputPort<float>();

        [ScriptPort("result", "The resulting value.")]
        private OutputPort<float> result = new OutputPort<float>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/QualitySettings Decrease Level", "Decrease the current quality level.", UnityDocsFunction="QualitySettings.DecreaseLevel")]
    internal sealed class QualitySettingsCallDecreaseLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The bool port is passed through its implicit conversion. Its default of false asks
            // Unity not to apply the level changes it counts as expensive.
            QualitySettings.DecreaseLevel(applyExpensiveChanges);

            SetAsDone();
        }

        [ScriptPort("applyExpensiveChanges", "If expensive changes are applied.")]
        private InputPort<bool> applyExpensiveChanges = new InputPort<bool>(false);
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/QualitySettings Get Quality Level", "Gets the current quality level index.", UnityDocsFunction="QualitySettings.GetQualityLevel")]
    internal sealed class QualitySettingsCallGetQualityLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The result is a zero-based index into QualitySettings.names. If names were
            // {"Low","Medium","High"}, a result of 1 would mean "Medium" is active.
            result.Value = QualitySettings.GetQualityLevel();

            SetAsDone();
        }

        [ScriptPort("result", "The quality level index.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/QualitySettings Increase Level", "Increase the current quality level.", UnityDocsFunction="QualitySettings.IncreaseLevel")]
    internal sealed class QualitySettingsCallIncreaseLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Mirrors the decrease node, with the same false default for applyExpensiveChanges.
            QualitySettings.IncreaseLevel(applyExpensiveChanges);

            SetAsDone();
        }

        [ScriptPort("applyExpensiveChanges", "If expensive changes are applied.")]
        private InputPort<bool> applyExpensiveChanges = new InputPort<bool>(false);
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/QualitySettings Set Quality Level", "Sets a new graphics quality level.", UnityDocsFunction="QualitySettings.SetQualityLevel")]
    internal sealed class QualitySettingsCallSetQualityLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Unlike the increase and decrease nodes, applyExpensiveChanges defaults to true here.
            // The index uses the same zero-based numbering as Get Quality Level and Get Names, so
            // reading the level, adding one and setting it moves up one entry in names.
            QualitySettings.SetQualityLevel(index, applyExpensiveChanges);

            SetAsDone();
        }

        [ScriptPort("index", "The quality level index.")]
        private InputPort<int> index = new InputPort<int>();

        [ScriptPort("applyExpensiveChanges", "If expensive changes are applied.")]
        private InputPort<bool> applyExpensiveChanges = new InputPort<bool>(true);
    }

    /// <summary>
    /// UnityDocsFunction uses a dot for methods, such as QualitySettings.DecreaseLevel, and a
    /// hyphen for properties, such as QualitySettings-activeColorSpace. Every node in both files
    /// follows this split.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings ActiveColorSpace", "Gets the active color space from a Quality Settings.", UnityDocsFunction="QualitySettings-activeColorSpace")]
    internal sealed class QualitySettingsGetActiveColorSpace : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Only reads are offered for the color space; no node in this file sets
            // activeColorSpace or desiredColorSpace.
            result.Value = QualitySettings.activeColorSpace;

            SetAsDone();
        }

        /// <summary>
        /// The field is named result, but the attribute's port name is activeColorSpace; renaming
        /// the field does not change that string.
        /// </summary>
        [ScriptPort("activeColorSpace", "The resulting active color space from the Quality Settings.")]
        private OutputPort<ColorSpace> result = new OutputPort<ColorSpace>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings AnisotropicFiltering", "Gets the anisotropic filtering from a Quality Settings.", UnityDocsFunction="QualitySettings-anisotropicFiltering")]
    internal sealed class QualitySettingsGetAnisotropicFiltering : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.anisotropicFiltering;

            SetAsDone();
        }

        [ScriptPort("anisotropicFiltering", "The resulting anisotropic filtering from the Quality Settings.")]
        private OutputPort<AnisotropicFiltering> result = new OutputPort<AnisotropicFiltering>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings AnisotropicFiltering", "Sets the anisotropic filtering on a Quality Settings.", UnityDocsFunction="QualitySettings-anisotropicFiltering")]
    internal sealed class QualitySettingsSetAnisotropicFiltering : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The port is read once and the value goes straight to the global setting; nothing
            // here restores the previous value.
            QualitySettings.anisotropicFiltering = anisotropicFiltering.GetValue();

            SetAsDone();
        }

        [ScriptPort("anisotropicFiltering", "The anisotropic filtering value to set for the Quality Settings.")]
        private InputPort<AnisotropicFiltering> anisotropicFiltering = new InputPort<AnisotropicFiltering>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings AntiAliasing", "Gets the anti aliasing from a Quality Settings.", UnityDocsFunction="QualitySettings-antiAliasing")]
    internal sealed class QualitySettingsGetAntiAliasing : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.antiAliasing;

            SetAsDone();
        }

        [ScriptPort("antiAliasing", "The resulting anti aliasing from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings AntiAliasing", "Sets the anti aliasing on a Quality Settings.", UnityDocsFunction="QualitySettings-antiAliasing")]
    internal sealed class QualitySettingsSetAntiAliasing : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The integer is handed to Unity unchanged, with no range check in this node.
            QualitySettings.antiAliasing = antiAliasing.GetValue();

            SetAsDone();
        }

        [ScriptPort("antiAliasing", "The anti aliasing value to set for the Quality Settings.")]
        private InputPort<int> antiAliasing = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings BlendWeights", "Gets the blend weights from a Quality Settings.", UnityDocsFunction="QualitySettings-blendWeights")]
    internal sealed class QualitySettingsGetBlendWeights : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.blendWeights;

            SetAsDone();
        }

        [ScriptPort("blendWeights", "The resulting blend weights from the Quality Settings.")]
        private OutputPort<BlendWeights> result = new OutputPort<BlendWeights>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings BlendWeights", "Sets the blend weights on a Quality Settings.", UnityDocsFunction="QualitySettings-blendWeights")]
    internal sealed class QualitySettingsSetBlendWeights : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Like the other setters, this writes the global value immediately, with no Get or
            // comparison step first.
            QualitySettings.blendWeights = blendWeights.GetValue();

            SetAsDone();
        }

        [ScriptPort("blendWeights", "The blend weights value to set for the Quality Settings.")]
        private InputPort<BlendWeights> blendWeights = new InputPort<BlendWeights>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings DesiredColorSpace", "Gets the desired color space from a Quality Settings.", UnityDocsFunction="QualitySettings-desiredColorSpace")]
    internal sealed class QualitySettingsGetDesiredColorSpace : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.desiredColorSpace;

            SetAsDone();
        }

        [ScriptPort("desiredColorSpace", "The resulting desired color space from the Quality Settings.")]
        private OutputPort<ColorSpace> result = new OutputPort<ColorSpace>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings LodBias", "Gets the lod bias from a Quality Settings.", UnityDocsFunction="QualitySettings-lodBias")]
    internal sealed class QualitySettingsGetLodBias : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.lodBias;

            SetAsDone();
        }

        [ScriptPort("lodBias", "The resulting lod bias from the Quality Settings.")]
        private OutputPort<float> result = new OutputPort<float>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings LodBias", "Sets the lod bias on a Quality Settings.", UnityDocsFunction="QualitySettings-lodBias")]
    internal sealed class QualitySettingsSetLodBias : ScriptAction
    {
        protected override void OnExecuted()
        {
            // This port is constructed with no explicit default, unlike the DrawRay duration port.
            // An unwired lodBias therefore carries whatever InputPort<float> supplies on its own.
            QualitySettings.lodBias = lodBias.GetValue();

            SetAsDone();
        }

        [ScriptPort("lodBias", "The lod bias value to set for the Quality Settings.")]
        private InputPort<float> lodBias = new InputPort<float>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings MasterTextureLimit", "Gets the master texture limit from a Quality Settings.", UnityDocsFunction="QualitySettings-masterTextureLimit")]
    internal sealed class QualitySettingsGetMasterTextureLimit : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.masterTextureLimit;

            SetAsDone();
        }

        [ScriptPort("masterTextureLimit", "The resulting master texture limit from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings MasterTextureLimit", "Sets the master texture limit on a Quality Settings.", UnityDocsFunction="QualitySettings-masterTextureLimit")]
    internal sealed class QualitySettingsSetMasterTextureLimit : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Writes the integer unchanged into the global masterTextureLimit, which then applies
            // to everything reading QualitySettings.
            QualitySettings.masterTextureLimit = masterTextureLimit.GetValue();

            SetAsDone();
        }

        [ScriptPort("masterTextureLimit", "The master texture limit value to set for the Quality Settings.")]
        private InputPort<int> masterTextureLimit = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings MaximumLODLevel", "Gets the maximum lodlevel from a Quality Settings.", UnityDocsFunction="QualitySettings-maximumLODLevel")]
    internal sealed class QualitySettingsGetMaximumLODLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.maximumLODLevel;

            SetAsDone();
        }

        [ScriptPort("maximumLODLevel", "The resulting maximum lodlevel from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings MaximumLODLevel", "Sets the maximum lodlevel on a Quality Settings.", UnityDocsFunction="QualitySettings-maximumLODLevel")]
    internal sealed class QualitySettingsSetMaximumLODLevel : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Same single-assignment pattern as the other setters; the value is not clamped or
            // compared here.
            QualitySettings.maximumLODLevel = maximumLODLevel.GetValue();

            SetAsDone();
        }

        [ScriptPort("maximumLODLevel", "The maximum lodlevel value to set for the Quality Settings.")]
        private InputPort<int> maximumLODLevel = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings MaxQueuedFrames", "Gets the max queued frames from a Quality Settings.", UnityDocsFunction="QualitySettings-maxQueuedFrames")]
    internal sealed class QualitySettingsGetMaxQueuedFrames : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.maxQueuedFrames;

            SetAsDone();
        }

        [ScriptPort("maxQueuedFrames", "The resulting max queued frames from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings MaxQueuedFrames", "Sets the max queued frames on a Quality Settings.", UnityDocsFunction="QualitySettings-maxQueuedFrames")]
    internal sealed class QualitySettingsSetMaxQueuedFrames : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The integer from the port replaces the global maxQueuedFrames as-is.
            QualitySettings.maxQueuedFrames = maxQueuedFrames.GetValue();

            SetAsDone();
        }

        [ScriptPort("maxQueuedFrames", "The max queued frames value to set for the Quality Settings.")]
        private InputPort<int> maxQueuedFrames = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings Names", "Gets the names from a Quality Settings.", UnityDocsFunction="QualitySettings-names")]
    internal sealed class QualitySettingsGetNames : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The array from QualitySettings.names is assigned to the port directly. Its order
            // matches the indexes used by the Get and Set Quality Level nodes.
            result.Value = QualitySettings.names;

            SetAsDone();
        }

        [ScriptPort("names", "The resulting names from the Quality Settings.")]
        private OutputPort<string[]> result = new OutputPort<string[]>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings ParticleRaycastBudget", "Gets the particle raycast budget from a Quality Settings.", UnityDocsFunction="QualitySettings-particleRaycastBudget")]
    internal sealed class QualitySettingsGetParticleRaycastBudget : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.particleRaycastBudget;

            SetAsDone();
        }

        [ScriptPort("particleRaycastBudget", "The resulting particle raycast budget from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings ParticleRaycastBudget", "Sets the particle raycast budget on a Quality Settings.", UnityDocsFunction="QualitySettings-particleRaycastBudget")]
    internal sealed class QualitySettingsSetParticleRaycastBudget : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The budget is written unchanged to the global property.
            QualitySettings.particleRaycastBudget = particleRaycastBudget.GetValue();

            SetAsDone();
        }

        [ScriptPort("particleRaycastBudget", "The particle raycast budget value to set for the Quality Settings.")]
        private InputPort<int> particleRaycastBudget = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings PixelLightCount", "Gets the pixel light count from a Quality Settings.", UnityDocsFunction="QualitySettings-pixelLightCount")]
    internal sealed class QualitySettingsGetPixelLightCount : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.pixelLightCount;

            SetAsDone();
        }

        [ScriptPort("pixelLightCount", "The resulting pixel light count from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings PixelLightCount", "Sets the pixel light count on a Quality Settings.", UnityDocsFunction="QualitySettings-pixelLightCount")]
    internal sealed class QualitySettingsSetPixelLightCount : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The port value becomes the global pixelLightCount directly, with no check in this
            // node.
            QualitySettings.pixelLightCount = pixelLightCount.GetValue();

            SetAsDone();
        }

        [ScriptPort("pixelLightCount", "The pixel light count value to set for the Quality Settings.")]
        private InputPort<int> pixelLightCount = new InputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings ShadowCascades", "Gets the shadow cascades from a Quality Settings.", UnityDocsFunction="QualitySettings-shadowCascades")]
    internal sealed class QualitySettingsGetShadowCascades : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Shadow cascades, distance and projection are read-only here; this file has no setter
            // node for any of them.
            result.Value = QualitySettings.shadowCascades;

            SetAsDone();
        }

        [ScriptPort("shadowCascades", "The resulting shadow cascades from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings ShadowDistance", "Gets the shadow distance from a Quality Settings.", UnityDocsFunction="QualitySettings-shadowDistance")]
    internal sealed class QualitySettingsGetShadowDistance : ScriptAction
    {
        protected override void OnExecuted()
        {
            result.Value = QualitySettings.shadowDistance;

            SetAsDone();
        }

        [ScriptPort("shadowDistance", "The resulting shadow distance from the Quality Settings.")]
        private OutputPort<float> result = new OutputPort<float>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings ShadowProjection", "Gets the shadow projection from a Quality Settings.", UnityDocsFunction="QualitySettings-shadowProjection")]
    internal sealed class QualitySettingsGetShadowProjection : ScriptAction
    {
        protected override void OnExecuted()
        {
            // Returns the enum value Unity reports, typed as ShadowProjection on the output port.
            result.Value = QualitySettings.shadowProjection;

            SetAsDone();
        }

        [ScriptPort("shadowProjection", "The resulting shadow projection from the Quality Settings.")]
        private OutputPort<ShadowProjection> result = new OutputPort<ShadowProjection>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings SoftVegetation", "Gets the soft vegetation from a Quality Settings.", UnityDocsFunction="QualitySettings-softVegetation")]
    internal sealed class QualitySettingsGetSoftVegetation : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The output is a plain bool read straight from QualitySettings.softVegetation.
            result.Value = QualitySettings.softVegetation;

            SetAsDone();
        }

        [ScriptPort("softVegetation", "The resulting soft vegetation from the Quality Settings.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }

    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Get/Get QualitySettings VSyncCount", "Gets the VSync count from a Quality Settings.", UnityDocsFunction="QualitySettings-vSyncCount")]
    internal sealed class QualitySettingsGetVSyncCount : ScriptAction
    {
        protected override void OnExecuted()
        {
            // The last getter, which follows the same read-assign-complete order as all the
            // others: the property is read, copied into result.Value, and only then is SetAsDone
            // called.
            result.Value = QualitySettings.vSyncCount;

            SetAsDone();
        }

        [ScriptPort("vSyncCount", "The resulting VSync count from the Quality Settings.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
