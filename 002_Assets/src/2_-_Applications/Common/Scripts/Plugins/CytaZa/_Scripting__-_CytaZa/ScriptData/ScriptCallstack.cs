using System.Text;

namespace CytaZa
{
	/// <summary>Represents a stack of ScriptNodes with some convenient functions for reading and copying. Performance optimized by using the indices of a node stack directly.</summary>
	public class ScriptCallstack
	{
		#region Private variables.
		private const int StackInitialSize = 32;
		private int stackIndex = 0;
		private ScriptNode[] nodeStack = new ScriptNode[StackInitialSize];
		#endregion
		#region Public. GetStack.
		/// <summary>How many nodes are in the stack.</summary>
		public int StackSize { get { return stackIndex; } }
		#endregion
		#region Internal.
		internal ScriptCallstack()
		{
		}
		internal void Push(ScriptNode node)
		{
			if(nodeStack.Length <= stackIndex)
			{
				ScriptNode[] newStack = new ScriptNode[nodeStack.Length << 1];
				for(int i=0; i<nodeStack.Length; i++)
				{
					newStack[i] = nodeStack[i];
				}
				nodeStack = newStack;
			}
			nodeStack[stackIndex] = node;
			stackIndex++;
		}
		internal void Pop()
		{
			if(stackIndex > 0)
				stackIndex--;
		}
		internal void Clear()
		{
			stackIndex = 0;
		}
		internal void Copy(ScriptCallstack callstack)
		{
			if(callstack != null)
			{
				if(nodeStack.Length < callstack.stackIndex)
				{
					nodeStack = new ScriptNode[callstack.stackIndex+1];
				}
				for(int i=0; i<callstack.stackIndex; i++)
				{
					nodeStack[i] = callstack.nodeStack[i];
				}
				stackIndex = callstack.stackIndex;
			}
			else
			{
				stackIndex = 0;
			}
		}
		#endregion
		#region Public. Op.
		/// <summary>Returns a copy of the callstack. Use optimized if you want to iterate up to StackSize exclusive and only use the node array indices up to StackSize.</summary>
		public ScriptNode[] GetStack(bool optimized)
		{
			if(optimized)
			{
				return nodeStack;
			}
			else
			{
				ScriptNode[] result = new ScriptNode[stackIndex];
				for(int i=0; i<stackIndex; i++)
				{
					result[i] = nodeStack[i];
				}
				return result;
			}
		}
		#endregion
		#region Overrides.
		/// <summary>Returns a string containing the entire callstack on the form PathInHierarchy NodeName newline.</summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder(stackIndex * 100);
			for(int i=stackIndex-1; i>=0; i--)
			{
				if(i < stackIndex-1) builder.AppendLine();
				ScriptNode node = nodeStack[i];
				builder.Append(node.SourcePath);
			}
			return builder.ToString();
		}
		#endregion
		#region Private functions.
		#endregion
	}
}
