/*
 * Reverses strings character by character. FlipText first turns literal backslash-n and
 * backslash-r sequences into real control characters, then reverses each line on its own while
 * keeping the lines in order.
 */
using System;
using System.Text;
namespace Localization.Internal{
	internal class StringUtility{
		public static string FlipString(string input){
			if(input.Length==0)
				return(input);
			int len=input.Length;
			StringBuilder output=new StringBuilder(len);
			for(int cc=len-1;cc>=0;cc--){
				output.Append(input[cc]);
			}
			return(output.ToString());
		}
		public static string FlipText(string input){
			input=input.Replace("\\n","\n").Replace("\\r","\r");
			string final="";
			for(int i=0,j=0;i<input.Length;){
				j=i;
				for(;j<input.Length&&input[j]!='\n';j++){}
				int off=j-i;
				if(j<input.Length&&input[j]=='\n')
					final+=StringUtility.FlipString(input.Substring(i,off))+input[j];
				else
					final+=StringUtility.FlipString(input.Substring(i,off));
				// Steps past the newline. For "ab\n", this adds "ba\n" and then ends the loop, so
				// no empty line is added.
				i=j=j+1;
			}
			return(final);
		}
	}
}
