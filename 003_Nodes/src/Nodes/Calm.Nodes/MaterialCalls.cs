/*
 * Exposes reading and writing of Unity Material properties as script action nodes. Each node reads
 * its input ports, acts on the Material only when it is not null, and then calls SetAsDone on
 * every path. The Call nodes name the shader property with a propertyName string. The Set nodes
 * near the end instead assign the Material's main shader, color, texture, texture offset and
 * texture scale properties directly. Getter nodes write the value they read to an output port, or
 * a default value when the Material is null: null, a zero vector, 0, a zero Color or false. The
 * nodes share no state.
 */
using CytaZa;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Wraps Material.SetTexture and assigns texture to the shader property named by propertyName.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Texture",
        "Sets the texture of a property in a Material.",
        UnityDocsFunction = "Material.SetTexture")]
    internal sealed class MaterialCallSetTexture : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("texture", "The texture to set.")]
        private InputPort<Texture> texture = new InputPort<Texture>();

        protected override void OnExecuted()
        {
            // Inputs are read before the null check, as in every Call node in this file.
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            Texture texture = this.texture.GetValue();
            // A null Material skips the call; the node still completes below.
            if (material != null)
            {
                material.SetTexture(propertyName, texture);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetTextureOffset, which sets the UV offset of the texture property named by
    /// propertyName.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Texture Offset",
        "Sets the texture offset value of a texture property in a Material.",
        UnityDocsFunction = "Material.SetTextureOffset")]
    internal sealed class MaterialCallSetTextureOffset : ScriptAction
    {
        /// <summary>
        /// Unlike the main-texture Set node near the end, this node lets any texture property be
        /// offset by naming it.
        /// </summary>
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("offset", "The texture offset value to set.")]
        private InputPort<Vector2> offset = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            Vector2 offset = this.offset.GetValue();
            if (material != null)
            {
                material.SetTextureOffset(propertyName, offset);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetTextureScale, which sets the UV tiling of the named texture property; for
    /// example, a scale of (2, 2) repeats the texture twice along each axis.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Texture Scale",
        "Sets the texture scale value of a texture property in a Material.",
        UnityDocsFunction = "Material.SetTextureScale")]
    internal sealed class MaterialCallSetTextureScale : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("scale", "The texture scale value to set.")]
        private InputPort<Vector2> scale = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            Vector2 scale = this.scale.GetValue();
            if (material != null)
            {
                material.SetTextureScale(propertyName, scale);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetFloat and writes value to the named float property of the material's
    /// shader.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Float",
        "Sets the float value of a property in a Material.",
        UnityDocsFunction = "Material.SetFloat")]
    internal sealed class MaterialCallSetFloat : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("value", "The float value to set.")]
        private InputPort<float> value = new InputPort<float>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            float value = this.value.GetValue();
            if (material != null)
            {
                material.SetFloat(propertyName, value);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetInt, which writes an integer to the named property of the material's
    /// shader.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Int",
        "Sets the integer value of a property in a Material.",
        UnityDocsFunction = "Material.SetInt")]
    internal sealed class MaterialCallSetInt : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("value", "The integer value to set.")]
        private InputPort<int> value = new InputPort<int>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            int value = this.value.GetValue();
            if (material != null)
            {
                material.SetInt(propertyName, value);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetColor and writes color to the named color property of the material's
    /// shader.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Color",
        "Sets the color value of a property in a Material.",
        UnityDocsFunction = "Material.SetColor")]
    internal sealed class MaterialCallSetColor : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("color", "The color to set.")]
        private InputPort<Color> color = new InputPort<Color>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            Color color = this.color.GetValue();
            if (material != null)
            {
                material.SetColor(propertyName, color);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.SetVector, which writes a four-component vector to the named property.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Set Vector",
        "Sets the vector value of a property in a Material.",
        UnityDocsFunction = "Material.SetVector")]
    internal sealed class MaterialCallSetVector : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("vector", "The vector value to set.")]
        private InputPort<Vector4> vector = new InputPort<Vector4>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            Vector4 vector = this.vector.GetValue();
            if (material != null)
            {
                material.SetVector(propertyName, vector);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetTexture and puts the texture held by the named property into the output
    /// port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Texture",
        "Returns the Texture of a property in a Material.",
        UnityDocsFunction = "Material.GetTexture")]
    internal sealed class MaterialCallGetTexture0 : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        /// <summary>
        /// The port is labelled texture even though the field is named result.
        /// </summary>
        [ScriptPort("texture", "The return texture.")]
        private OutputPort<Texture> result = new OutputPort<Texture>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                Texture result = material.GetTexture(propertyName);
                this.result.Value = result;
            }
            else
            {
                // On a null Material the output is cleared to null, so a texture from an earlier
                // run does not stay in the port.
                this.result.Value = null;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetTextureOffset and puts the named texture property's UV offset into the
    /// output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Texture Offset",
        "Returns the texture offset value of a texture property in a Material.",
        UnityDocsFunction = "Material.GetTextureOffset")]
    internal sealed class MaterialCallGetTextureOffset : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("textureOffset", "The return texture offset value.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                Vector2 result = material.GetTextureOffset(propertyName);
                this.result.Value = result;
            }
            else
            {
                // new Vector2() is (0, 0), so a missing Material reads as no offset.
                this.result.Value = new Vector2();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetTextureScale and puts the named texture property's UV tiling into the
    /// output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Texture Scale",
        "Returns the texture scale value of a texture property in a Material.",
        UnityDocsFunction = "Material.GetTextureScale")]
    internal sealed class MaterialCallGetTextureScale : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("textureScale", "The return texture scale value.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                Vector2 result = material.GetTextureScale(propertyName);
                this.result.Value = result;
            }
            else
            {
                // The fallback is (0, 0), not (1, 1), so downstream code cannot tell a missing
                // Material from a texture scaled to nothing.
                this.result.Value = new Vector2();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetFloat and puts the named float property into the output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Float",
        "Returns the float value of a property in a Material.",
        UnityDocsFunction = "Material.GetFloat")]
    internal sealed class MaterialCallGetFloat : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("floatValue", "The return float value.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                float result = material.GetFloat(propertyName);
                this.result.Value = result;
            }
            else
            {
                // A missing Material gives 0, which downstream nodes cannot tell apart from a
                // property whose value really is 0.
                this.result.Value = 0;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetInt and puts the named integer property into the output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Int",
        "Returns the integer value of a property in a Material.",
        UnityDocsFunction = "Material.GetInt")]
    internal sealed class MaterialCallGetInt : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("intValue", "The return integer value.")]
        private OutputPort<int> result = new OutputPort<int>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                int result = material.GetInt(propertyName);
                this.result.Value = result;
            }
            else
            {
                // 0 is the fallback for a null Material, with no separate flag to mark that case.
                this.result.Value = 0;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetColor and puts the named color property into the output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Color",
        "Returns the color value of a property in a Material.",
        UnityDocsFunction = "Material.GetColor")]
    internal sealed class MaterialCallGetColor : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("colorValue", "The return color value.")]
        private OutputPort<Color> result = new OutputPort<Color>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                Color result = material.GetColor(propertyName);
                this.result.Value = result;
            }
            else
            {
                // new Color() is the struct default (0, 0, 0, 0), which is transparent black.
                this.result.Value = new Color();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.GetVector and puts the named vector property into the output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Get Vector",
        "Returns the vector value of a property in a Material.",
        UnityDocsFunction = "Material.GetVector")]
    internal sealed class MaterialCallGetVector : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("vectorValue", "The return vector value.")]
        private OutputPort<Vector4> result = new OutputPort<Vector4>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                Vector4 result = material.GetVector(propertyName);
                this.result.Value = result;
            }
            else
            {
                // new Vector4() is (0, 0, 0, 0).
                this.result.Value = new Vector4();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.HasProperty; pairing it with the getter nodes lets a graph tell a missing
    /// property apart from a default value.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Has Property",
        "Returns if a specific property exists in a Material.",
        UnityDocsFunction = "Material.HasProperty")]
    internal sealed class MaterialCallHasProperty : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("propertyName", "The property name.")]
        private InputPort<string> propertyName = new InputPort<string>();
        [ScriptPort("result", "If the property exists.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            string propertyName = this.propertyName.GetValue();
            if (material != null)
            {
                bool result = material.HasProperty(propertyName);
                this.result.Value = result;
            }
            else
            {
                // A null Material reports false, the same as a Material without the property.
                this.result.Value = false;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Material.Lerp, which writes properties interpolated between start and end into
    /// material. The start and end materials themselves are left unchanged.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Material Lerp",
        "Makes a linear interpolation of two materials.",
        UnityDocsFunction = "Material.Lerp")]
    internal sealed class MaterialCallLerp : ScriptAction
    {
        [ScriptPort("material", "The material to store the result.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("start", "The start material.")]
        private InputPort<UnityEngine.Material> start = new InputPort<UnityEngine.Material>();
        [ScriptPort("end", "The end material.")]
        private InputPort<UnityEngine.Material> end = new InputPort<UnityEngine.Material>();
        /// <summary>
        /// t chooses the point between the two materials: 0 gives start's values and 1 gives end's.
        /// </summary>
        [ScriptPort("t", "The fraction (between 0 and 1).")]
        private InputPort<float> t = new InputPort<float>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            UnityEngine.Material start = this.start.GetValue();
            UnityEngine.Material end = this.end.GetValue();
            float t = this.t.GetValue();
            // Only the target material is null-checked here; start and end are passed to Unity as
            // read.
            if (material != null)
            {
                // Clamping keeps t within 0 to 1: for example, 1.5 becomes 1 and gives end's
                // values, and -0.2 becomes 0 and gives start's values.
                t = Mathf.Clamp01(t);
                material.Lerp(start, end, t);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Assigns the Material's shader property, replacing the shader the material renders with.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Set/Set Material Shader",
        "Sets the shader on a Material.",
        UnityDocsFunction = "Material-shader")]
    internal sealed class MaterialSetShader : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("shader", "The shader.")]
        private InputPort<Shader> shader = new InputPort<Shader>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            if (material != null)
            {
                // In the Set nodes the value port is read only inside the null check, so it is
                // never read when the Material is null.
                material.shader = this.shader.GetValue();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Assigns Material.color, the main color property, so no property name is needed.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Set/Set Material Color",
        "Sets the main color on a Material.",
        UnityDocsFunction = "Material-color")]
    internal sealed class MaterialSetColor : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("color", "The main color value.")]
        private InputPort<Color> color = new InputPort<Color>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            if (material != null)
            {
                material.color = this.color.GetValue();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Assigns Material.mainTexture, the material's main texture, without naming a property.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Set/Set Material MainTexture",
        "Sets the main texture on a Material.",
        UnityDocsFunction = "Material-mainTexture")]
    internal sealed class MaterialSetMainTexture : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("mainTexture", "The main texture.")]
        private InputPort<Texture> mainTexture = new InputPort<Texture>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            if (material != null)
            {
                material.mainTexture = this.mainTexture.GetValue();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Assigns Material.mainTextureOffset, the UV offset of the main texture.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Set/Set Material MainTextureOffset",
        "Sets the main texture offset on a Material.",
        UnityDocsFunction = "Material-mainTextureOffset")]
    internal sealed class MaterialSetMainTextureOffset : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("mainTextureOffset", "The main texture offset.")]
        private InputPort<Vector2> mainTextureOffset = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            if (material != null)
            {
                material.mainTextureOffset = this.mainTextureOffset.GetValue();
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Assigns Material.mainTextureScale, the UV tiling of the main texture.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/Material/Set/Set Material MainTextureScale",
        "Sets the main texture scale on a Material.",
        UnityDocsFunction = "Material-mainTextureScale")]
    internal sealed class MaterialSetMainTextureScale : ScriptAction
    {
        [ScriptPort("material", "The Material.")]
        private InputPort<UnityEngine.Material> material = new InputPort<UnityEngine.Material>();
        [ScriptPort("mainTextureScale", "The main texture scale.")]
        private InputPort<Vector2> mainTextureScale = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            UnityEngine.Material material = this.material.GetValue();
            if (material != null)
            {
                // The scale goes in as read; a port value of (0, 0) collapses the main texture to
                // a single texel.
                material.mainTextureScale = this.mainTextureScale.GetValue();
            }
            SetAsDone();
        }
    }
}
