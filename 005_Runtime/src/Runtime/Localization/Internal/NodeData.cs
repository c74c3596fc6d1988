using System;
using System.Text;
using System.Collections.Generic;
namespace Localization.Internal{
	/// <summary>
	/// A node in the localization hierarchy, might be anything between a character and a Left-to-Right text block
	/// </summary>
	internal abstract class NodeData{
		private NodeHierarchy parent;
		public NodeHierarchy Parent{
			get{
				return(parent);
			}
			set{
				parent=value;
			}
		}
		protected NodeData(){}
		/// <summary>
		/// To string.
		/// </summary>
		public abstract override string ToString();
	}
	/// <summary>
	/// A tag node, data may be the raw key value, also indicates if the tag ends with "/"
	/// </summary>
	internal class Tag:NodeData{
		private string data;
		private bool isEnd;

		public string Data{
			get{return(data);}
		}

		public bool IsEnd{
			get{return(isEnd);}
		}
		public Tag(string data,bool isEnd):base(){
			this.data=data;
			this.isEnd=isEnd;
		}
		public override string ToString(){
			return(data);
		}
	}
	/// <summary>
	/// A New Line marker node
	/// </summary>
	internal class NewLine:NodeData{
		private string data;

		public string Data{
			get{return(data);}
		}
		public NewLine(string data):base(){
			this.data=data;
		}
		public override string ToString(){
			return(data);
		}
	}
	/// <summary>
	/// A text node, probably contains text
	/// </summary>
	internal class Text:NodeData{
		private string data;
		private string reversed;
		private bool rtl;

		public string Data{
			get{return(data);}
		}

		public bool RTL{
			get{return(rtl);}
		}
		/// <summary>
		/// data must not be null. The reversed copy is built once here, one UTF-16 char at a time,
		/// and ToString returns it when rtl is set.
		/// </summary>
		public Text(string data,bool rtl):base(){
			this.data=data;
			StringBuilder rev=new StringBuilder(data.Length);
			for(int cc=0;cc<data.Length;cc++)
				rev.Insert(0,data[cc]);
			reversed=rev.ToString();
			this.rtl=rtl;
		}
		public override string ToString(){
			if(!rtl)
				return(data);
			return(reversed);
		}
	}
	/// <summary>
	/// A node with children nodes
	/// </summary>
	internal class NodeHierarchy:NodeData{
		private NodeData left;
		private NodeData right;
		private List<NodeData> children;

		public NodeData Left{
			get{
				return(left);
			}
			set{
				left=value;
			}
		}
		
		public NodeData Right{
			get{
				return(right);
			}
			set{
				right=value;
			}
		}
		
		public NodeHierarchy():base(){
			children=new List<NodeData>();
		}
		
		/// <summary>
		/// Adds a child node.
		/// </summary>
		/// <param name='node'>
		/// Child node.
		/// </param>
		public void AddChild(NodeData node){
			// Parent is set here, but the node is not removed from any earlier parent's children.
			node.Parent=this;
			children.Add(node);
		}
		
		/// <summary>
		/// Returns a reversed range of nodes.
		/// </summary>
		/// <returns>
		/// Range of nodes as a list.
		/// </returns>
		/// <param name='nodes'>
		/// Nodes to retrieve from.
		/// </param>
		/// <param name='start'>
		/// Start index.
		/// </param>
		/// <param name='end'>
		/// End index.
		/// </param>
		private List<NodeData> ReverseRange(List<NodeData> nodes,int start,int end){
			// end is inclusive: start 2 and end 4 yield nodes[4], nodes[3], nodes[2].
			int len=(end-start)+1;
			List<NodeData> ret=new List<NodeData>(len);
			for(int cc=0;cc<len;cc++){
				int read=end-cc;
				ret.Add(nodes[read]);
			}
			return(ret);
		}
		
		/// <summary>
		/// Reverses each run of children between NewLine nodes, which stay in place, and recurses
		/// into each nested hierarchy once. For example, [A,B,NL,C] becomes [B,A,NL,C]. Type checks
		/// are exact, so subclasses are not matched.
		/// </summary>
		public void ReverseChildren(){
			List<NodeData> out_children=new List<NodeData>(children.Count);
			for(int cc=0;cc<children.Count;cc++){
				int firstOfType=cc;
				int lastOfType=cc;
				for(int nn=cc;nn<children.Count;nn++){
					Type type_of_node=children[nn].GetType();
					if(type_of_node==typeof(NewLine))
						break;
					if(type_of_node==typeof(NodeHierarchy))
						((children[nn] as NodeHierarchy)).ReverseChildren();
					lastOfType=nn;
				}
				// A run of one, including a lone NewLine, is copied unchanged.
				if((lastOfType-firstOfType)+1>1){
					out_children.AddRange(ReverseRange(children,firstOfType,lastOfType));
					cc=lastOfType;
				}
				else
					out_children.Add(children[cc]);
			}
			children=out_children;
		}
		
		/// <summary>
		/// Some NodeHierarchies may have children that are New Line nodes. Regroup these and actually create nested NodeHierarchies to ease the flattening
		/// </summary>
		public List<NodeData> RegroupNestedNewLine(){
			List<NodeData> out_children=new List<NodeData>();
			int flatten_individually=0;
			for(int cc=0;cc<children.Count;cc++){
				Type type_of_node=children[cc].GetType();
				if(type_of_node==typeof(NodeHierarchy)){
					List<NodeData> new_children=((children[cc] as NodeHierarchy)).RegroupNestedNewLine();
					children.RemoveAt(cc);
					children.InsertRange(cc,new_children.ToArray());
					// A nested hierarchy that regroups to nothing leaves a gap, so the same index
					// is visited again.
					if(new_children.Count==0){
						cc--;
						continue;
					}
					type_of_node=children[cc].GetType();
				}
				if(type_of_node==typeof(NewLine)){
					List<NodeData> new_children=new List<NodeData>();
					for(int nn=flatten_individually;nn<cc;nn++){
						new_children.Add(children[nn]);
					}
					if(new_children.Count>0){
						NodeHierarchy hr=new NodeHierarchy();
						hr.left=this.left;
						hr.right=this.right;
						hr.children.AddRange(new_children);
						out_children.Add(hr);
					}
					out_children.Add(children[cc]);
					flatten_individually=cc+1;
				}
			}
			// Children after the last NewLine form a final group, or all of them do when there is
			// no NewLine. No children gives an empty list.
			if(flatten_individually<children.Count){
				NodeHierarchy hr=new NodeHierarchy();
				hr.left=this.left;
				hr.right=this.right;
				for(int nn=flatten_individually;nn<children.Count;nn++){
					hr.children.Add(children[nn]);
				}
				out_children.Add(hr);
			}
			return(out_children);
		}		

		/// <summary>
		/// Order is left, then children depth first, then right, matching ToString.
		/// </summary>
		public List<NodeData> Flatten(){
			List<NodeData> ret=new List<NodeData>();
			if(left!=null)
				ret.Add(left);
			for(int i=0;i<children.Count;i++){
				if(children[i].GetType()==typeof(NodeHierarchy)){
					NodeHierarchy hr=(children[i] as NodeHierarchy);
					ret.AddRange(hr.Flatten());
				}
				else
					ret.Add(children[i]);
			}
			if(right!=null)
				ret.Add(right);
			return(ret);
		}
		public override string ToString(){
			StringBuilder ret=new StringBuilder();
			if(left!=null)
				ret.Append(left.ToString());
			for(int i=0;i<children.Count;i++){
				ret.Append(children[i].ToString());
			}
			if(right!=null)
				ret.Append(right.ToString());
			return(ret.ToString());
		}
	}
}
