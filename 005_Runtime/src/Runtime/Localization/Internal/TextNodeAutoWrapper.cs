/*
 * Breaks a list of text nodes into lines no wider than maxWidth, measuring rendered width with
 * Unity's TextGenerator. SetMeasurementParameters must run first, because every measurement reads
 * the font and size from the shared static settings. AutoWrapNodes gathers Text nodes up to each
 * NewLine or the last node. When that line is too wide, FindSuitableWrapLocation picks the last
 * whitespace whose preceding text fits, and the Text node there is split around an inserted
 * NewLine. The list passed in is edited in place and returned.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
namespace Localization.Internal{
	internal class TextNodeAutoWrapper{
		private static TextGenerationSettings generatorSettings=new TextGenerationSettings();
		private static TextGenerator textMeasurementGenerator=new TextGenerator();

		public static void SetMeasurementParameters(Font font,FontStyle fontStyle,int fontSize,float lineSpacing){
			generatorSettings.font=font;
			generatorSettings.fontSize=fontSize;
			generatorSettings.fontStyle=fontStyle;
			generatorSettings.lineSpacing=lineSpacing;
			generatorSettings.verticalOverflow=VerticalWrapMode.Overflow;
			generatorSettings.horizontalOverflow=HorizontalWrapMode.Overflow;
			generatorSettings.updateBounds=true;
		}
		
		private static float MeasureLineWidth(string line){
			generatorSettings.font.RequestCharactersInTexture(line);
			textMeasurementGenerator.Populate(line,generatorSettings);
			return(textMeasurementGenerator.rectExtents.width);
		}
		private static bool FindSuitableWrapLocation(List<NodeData> nodes,int nodeBegin,int nodeEnd,float maxWidth,out int nodeIndex,out int characterIndex){
			nodeIndex=0;
			characterIndex=0;
			StringBuilder text=new StringBuilder();
			int overflow_index=0;//The text position where the line officially overflowed
			for(int b=nodeBegin;b<=nodeEnd;b++){
				if(nodes[b].GetType()==typeof(Text)){
					text.Append((nodes[b] as Text).Data);
					if(MeasureLineWidth(text.ToString())>maxWidth){
						overflow_index=b;
						break;
					}
				}
			}
			string trimmed=text.ToString();
			bool found=false;
			// Walks back from the node that overflowed, trimming one character off the accumulated
			// text for each character visited, and measures the remaining text at each whitespace.
			// For "ab cd", removing 'd', 'c' and then ' ' leaves "ab", which is measured when the
			// space is reached.
			for(int cn=overflow_index;!found&&(cn>=nodeBegin);cn--){
				if(nodes[cn].GetType()!=typeof(Text))
					continue;
				string txt=(nodes[cn] as Text).Data;
				for(int ct=txt.Length;ct>0;){
					int ctt=ct-1;
					trimmed=trimmed.Remove(trimmed.Length-1,1);
					ct--;
					if(Char.IsWhiteSpace(txt[ctt]))
					if(MeasureLineWidth(trimmed)<=maxWidth){
						nodeIndex=cn;
						characterIndex=ctt;
						found=true;
						break;
					}
				}
			}
			return(found);
		}
		
		public static List<NodeData> AutoWrapNodes(List<NodeData> nodes,float maxWidth){
			StringBuilder text=new StringBuilder();
			int textBegin=0;
			for(int cn=0;cn<nodes.Count;cn++){
				Type type_of_node=nodes[cn].GetType();
				if(type_of_node==typeof(Text))
					text.Append(nodes[cn].ToString());
				//Check if it's overflowing.
				if((type_of_node==typeof(NewLine))||(cn==nodes.Count-1)){
					if(MeasureLineWidth(text.ToString())>maxWidth){
						int wrap_index;
						int wrap_in_index;
						if(FindSuitableWrapLocation(nodes,textBegin,cn,maxWidth,out wrap_index,out wrap_in_index)){
							Text txt=nodes[wrap_index] as Text;
							nodes.RemoveAt(wrap_index);
							int insert_at=wrap_index;
							// The whitespace at the split stays at the end of the first part, so
							// "ab cd" split at index 2 gives "ab ", a NewLine, then "cd".
							int continued_text_len=txt.Data.Length-(wrap_in_index+1);
							if(continued_text_len>0){
								string continued_text=txt.Data.Substring(wrap_in_index+1,continued_text_len);
								nodes.Insert(wrap_index,new Text(continued_text,txt.RTL));
							}
							// Every insert goes at wrap_index, so inserting in reverse order
							// leaves prefix, NewLine, remainder.
							nodes.Insert(wrap_index,new NewLine("\n"));
							if(wrap_in_index>0){
								string overflowed_text=txt.Data.Substring(0,wrap_in_index+1);
								nodes.Insert(wrap_index,new Text(overflowed_text,txt.RTL));
								insert_at++;
							}
							// The loop resumes just after the new NewLine, so the remainder starts
							// the next line and is wrapped again if it is still too wide.
							cn=insert_at;
							textBegin=insert_at+1;
						}
						else textBegin=cn+1;
					}
					else textBegin=cn+1;
					text.Remove(0,text.Length);
				}
			}
			return(nodes);
		}
	}
}
