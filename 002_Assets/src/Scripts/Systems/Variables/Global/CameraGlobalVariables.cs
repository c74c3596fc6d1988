/*
 * Reads Camera.main on every access, so the value follows the current main camera or is null.
 */
using UnityEngine;

namespace CytaZa.GlobalVars
{
    public class CameraMainVariable : GlobalScriptVariable<Camera>
    {
        public override Camera Value
        {
            get { return Camera.main; }
            set { /*Read only*/ }
        }

        private CameraMainVariable() : base("Camera.main") { }
    }
}
