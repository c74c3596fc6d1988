/*
 * Loads a scene by name without unloading the open scenes, either at once or asynchronously.
 * Synchronous loads call SetAsDone straight away. Asynchronous loads store their AsyncOperation,
 * and Update waits until it reports isDone before calling SetAsDone.
 */
using UnityEngine.SceneManagement;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Application/Load Level Additive Name", "Loads a new level by it's name without unloading the currently loaded level.", UnityDocsFunction = "Application.LoadLevelAdditive")]
    sealed class ApplicationCallLoadLevelAdditiveName : ScriptAction
    {
        [ScriptPort("levelName", "The level name.")]
        InputPort<string> levelName = new InputPort<string>();

        [ScriptPort("asynchronous", "If this action is to load the level asynchronously.")]
        InputPort<bool> asynchronous = new InputPort<bool>(true);

        /// <summary>
        /// Non-null only between starting an asynchronous load and the next OnInit; a null value
        /// lets Update finish without waiting.
        /// </summary>
        UnityEngine.AsyncOperation asyncOp;

        protected override void OnInit(bool stage)
        {
            // Reset on each init so an operation from a previous run cannot end this run early.
            asyncOp = null;

            base.OnInit(stage);
        }

        protected override void OnExecuted()
        {
            string _levelName = levelName.GetValue();
            bool _asynchronous = asynchronous.GetValue();

			if (_asynchronous) {
				// Unity accepts either a scene name or a scene path here, and the name is passed
				// through exactly as the input port gives it.
				asyncOp = SceneManager.LoadSceneAsync (_levelName, LoadSceneMode.Additive);
			} else {
				SceneManager.LoadScene (_levelName, LoadSceneMode.Additive);
				SetAsDone ();
			}
        }

        public override void Update(float dt)
        {
            // This check is repeated every frame until isDone turns true, so SetAsDone comes at
            // least one Update after the async load starts.
            if (asyncOp == null || asyncOp.isDone)
                SetAsDone();
        }
    }
}
