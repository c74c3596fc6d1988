/*
 * Base class for graph actions that wrap a Unity AsyncOperation. The subclass starts the operation
 * in ExecuteOperation, and the node finishes either at once or on the first Update that finds the
 * operation done.
 */
using UnityEngine;

namespace CytaZa
{
    public abstract class UnityAsyncScriptAction<T> : ScriptAction where T : AsyncOperation
    {
        /// <summary>
        /// Held between OnExecuted and Update, and cleared on stage init and deinit so that an
        /// operation from a previous stage is not polled.
        /// </summary>
        private T asyncOp = default(T);

        protected abstract T ExecuteOperation();

        protected override void OnInit(bool stage)
        {
            // delete async state
            if (stage)
                asyncOp = default(T);

            base.OnInit(stage);
        }

        protected override void OnDeinit(bool stage)
        {
            // delete async state
            if (stage)
                asyncOp = default(T);

            base.OnDeinit(stage);
        }

        protected override void OnExecuted()
        {
            asyncOp = ExecuteOperation();
            // A null operation counts as finished, so the node completes without calling
            // OnOperationDone.
            if (asyncOp == null || asyncOp.isDone)
            {
                if (asyncOp != null)
                    OnOperationDone(asyncOp);

                SetAsDone();
            }
        }

        protected virtual void OnOperationDone(T asyncOp) { }

        public override void Update(float dt)
        {
            if (asyncOp == null || asyncOp.isDone)
            {
                if (asyncOp != null)
                    OnOperationDone(asyncOp);

                SetAsDone();
            }
        }
    }
}
