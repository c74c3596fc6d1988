/*
 * Exposes the contents of a Unity TextAsset as script action nodes. One node outputs the asset's
 * text as a string and the other outputs its raw contents as a byte array. Each node reads the
 * asset port, writes its output only when the asset is not null, and then calls SetAsDone.
 */
using CytaZa;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Reads TextAsset.text and writes it to the text output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/TextAsset/Get TextAsset Text",
        "Returns the text from a text asset.")]
    internal sealed class TextAssetGetTextScriptAction : ScriptAction
    {
        [ScriptPort("textAsset", "The text asset.")]
        private InputPort<TextAsset> textAsset = new InputPort<TextAsset>();
        [ScriptPort("text", "The text from the text asset.")]
        private OutputPort<string> text = new OutputPort<string>();

        protected override void OnExecuted()
        {
            UnityEngine.TextAsset textAsset = this.textAsset.GetValue();
            // When the asset is null, no value is written, so the text port keeps whatever value
            // it last held.
            if (textAsset != null)
            {
                this.text.Value = textAsset.text;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Reads TextAsset.bytes, the asset's raw contents, and writes it to the bytes output port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Assets/TextAsset/Get TextAsset Bytes",
        "Returns the text from a text asset.")]
    internal sealed class TextAssetGetBytesScriptAction : ScriptAction
    {
        [ScriptPort("textAsset", "The text asset.")]
        private InputPort<TextAsset> textAsset = new InputPort<TextAsset>();
        [ScriptPort("bytes", "The bytes from the text asset.")]
        private OutputPort<byte[]> bytes = new OutputPort<byte[]>();

        protected override void OnExecuted()
        {
            UnityEngine.TextAsset textAsset = this.textAsset.GetValue();
            if (textAsset != null)
            {
                // The array from TextAsset.bytes goes into the port as is; on a null asset the
                // port is left unchanged.
                this.bytes.Value = textAsset.bytes;
            }
            SetAsDone();
        }
    }
}
