/*
 * Loads a scene by build index on top of the scenes already open, either at once or through an
 * AsyncOperation. In synchronous mode SetAsDone is called inside OnExecuted. In asynchronous mode
 * the operation is kept in asyncOp, and Update polls it every frame, calling SetAsDone once it
 * reports isDone.
 */
using UnityEngine.SceneManagement;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Application/Load Level Additive Index", "Loads a new level by it's index without unloading the currently loaded level.", UnityDocsFunction = "Application.LoadLevelAdditive")]
    sealed class ApplicationCallLoadLevelAdditiveIndex : ScriptAction
    {
        [ScriptPort("index", "The level index.")]
        InputPort<int> index = new InputPort<int>();

        [ScriptPort("asynchronous", "If this action is to load the level asynchronously.")]
        InputPort<bool> asynchronous = new InputPort<bool>(true);

        /// <summary>
        /// Holds the pending asynchronous load; it stays null on the synchronous path, and Update
        /// treats null the same as finished.
        /// </summary>
        UnityEngine.AsyncOperation asyncOp;

        protected override void OnInit(bool stage)
        {
            // Clearing here keeps Update from seeing an operation left over from an earlier run of
            // this node.
            asyncOp = null;

            base.OnInit(stage);
        }

        protected override void OnExecuted()
        {
            int _index = index.GetValue();
            bool _asynchronous = asynchronous.GetValue();

			if (_asynchronous) {
				// LoadSceneMode.Additive keeps the current scenes open, so the new scene is added
				// beside them rather than replacing them.
				asyncOp = SceneManager.LoadSceneAsync (_index, LoadSceneMode.Additive);
			} else {
				SceneManager.LoadScene (_index, LoadSceneMode.Additive);
				SetAsDone ();
			}
        }

        public override void Update(float dt)
        {
            // Each frame this checks whether the load is finished; while isDone is false, the node
            // keeps waiting.
            if (asyncOp == null || asyncOp.isDone)
                SetAsDone();
        }
    }
}
