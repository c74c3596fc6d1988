/*
 * Writes the boolean from the updateUpAxis input port onto the NavMeshAgent read from the
 * navMeshAgent input port each time the action executes; a null agent skips the write without
 * raising an error.
 */
using UnityEngine;
using UnityEngine.AI;

namespace CytaZa.Navigation {
    /// <summary>
    /// Script action that sets the update up-axis for a NavMeshAgent.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/NavMeshAgent/Set/Set NavMeshAgent UpdateUpAxis",
        "Sets the update up-axis on a Nav Mesh Agent.",
        UnityDocsFunction = "NavMeshAgent-updateUpAxis"
        )]
    internal sealed class NavMeshAgentSetUpdateUpAxis : ScriptAction {

        [ScriptPort("navMeshAgent", "The Nav Mesh Agent.")]
        private InputPort<NavMeshAgent> navMeshAgent = new InputPort<NavMeshAgent>();

        [ScriptPort("updateUpAxis", "The update up-axis value to set for the Nav Mesh Agent.")]
        private InputPort<bool> updateUpAxis = new InputPort<bool>();

        protected override void OnExecuted() {
            var navMeshAgent = this.navMeshAgent.GetValue();
            // The flag port is read only inside this branch, so with no agent its value is never
            // fetched, and SetAsDone below still runs either way.
            if(navMeshAgent != null) {
                navMeshAgent.updateUpAxis = updateUpAxis.GetValue();
            }
            SetAsDone();
        }
    }
}
