using UnityEngine.SceneManagement;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Application/Load Level Name", "Loads a new level by it's name.", UnityDocsFunction = "Application.LoadLevel")]
    sealed class ApplicationCallLoadLevelName : ScriptAction
    {
        [ScriptPort("levelName", "The level name.")]
        InputPort<string> levelName = new InputPort<string>();

        [ScriptPort("asynchronous", "If this action is to load the level asynchronously.")]
        InputPort<bool> asynchronous = new InputPort<bool>(true);

        [ScriptPort("afterLoaded", "The actions triggered when the new level has loaded. When these paths of execution has finished, this stage and script will be unloaded.")]
        TriggerPort afterLoaded = new TriggerPort();

        UnityEngine.AsyncOperation asyncOp;

		bool canFinish;
		bool hasFinished;

        protected override void OnInit(bool stage)
        {
            asyncOp = null;
			canFinish = false;

            afterLoaded.Completed += afterLoaded_Completed;

            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            afterLoaded.Completed -= afterLoaded_Completed;

            if (stage && !hasFinished)
            {
                hasFinished = true;
                var script = LinkedScript;
                if (script != null && script.Owner == null)
                    script.Deactivate();
            }

            base.OnDeinit(stage);
        }

        protected override void OnExecuted()
        {
            string _levelName = levelName.GetValue();
            bool _asynchronous = asynchronous.GetValue();

            // We do now want the action to do anything, but also not finish just yet.
            var script = LinkedScript;
            if (script != null)
                script.MarkShouldContinue();

			canFinish = false;
            hasFinished = false;

			if (_asynchronous) {
				asyncOp = SceneManager.LoadSceneAsync (_levelName, LoadSceneMode.Single);
			} else {
				SceneManager.LoadScene (_levelName, LoadSceneMode.Single);
			}
        }

        public override void Update(float dt)
        {
            if (asyncOp == null || asyncOp.isDone)
            {
				if (canFinish == false) {
					// for some reason, it seems as if it still takes one frame to switch levels,
					// even in synchronous mode, for the actual results to show.
					// so we add this workaround to really only trigger the outputs when they can be acted upon.
					canFinish = true;
				} else {
					// Trigger the ending stage
					afterLoaded.Trigger (CurrentExecutor);
				}
			}
        }

        void afterLoaded_Completed(TriggerPort trigger)
        {
            hasFinished = true;

            var script = LinkedScript;
            if (script != null && script.Owner == null)
                script.Deactivate();
            else
                SetAsDone();
        }
    }
}
