using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
namespace Localization.Internal{
	internal class ArabicTextSupport{
		private enum CharacterState{
			Isolated=0,
			Initial,
			Medial,
			Final
		}
		/// <summary>
		/// DO NOT USE DIRECTLY.
		/// Contains all language characters in computer-character format (Unicode)
		/// Used as blueprint for generating characterContext entries
		/// </summary>
		private static char[][] contextCharacterConfiguration={
			new char[]{'\u0623','\uFE83','\uFE84','\uFE84'},	// أ Alif WithHamzaAbove
			new char[]{'\u0627','\uFE8D','\uFE8E','\uFE8E'},	// ا Alif
			new char[]{'\u0628','\uFE91','\uFE92','\uFE90'},	// ب Baa
			new char[]{'\u062A','\uFE97','\uFE98','\uFE96'},	// ت Taa
			new char[]{'\u062B','\uFE9B','\uFE9C','\uFE9A'},	// ث Thaa
			new char[]{'\u062C','\uFE9F','\uFEA0','\uFE9E'},	// ج Jeem
			new char[]{'\u062D','\uFEA3','\uFEA4','\uFEA2'},	// ح Haa
			new char[]{'\u062E','\uFEA7','\uFEA8','\uFEA6'},	// خ Khaa
			new char[]{'\u062F','\uFEA9','\uFEAA','\uFEAA'},	// د Dal
			new char[]{'\u0630','\uFEAB','\uFEAC','\uFEAC'},	// ذ Thal
			new char[]{'\u0631','\uFEAD','\uFEAE','\uFEAE'},	// ر Ra
			new char[]{'\u0632','\uFEAF','\uFEB0','\uFEB0'},	// ز Zain
			new char[]{'\u0633','\uFEB3','\uFEB4','\uFEB2'},	// س Seen
			new char[]{'\u0634','\uFEB7','\uFEB8','\uFEB6'},	// ش Sheen
			new char[]{'\u0635','\uFEBB','\uFEBC','\uFEBA'},	// ص Sad
			new char[]{'\u0636','\uFEBF','\uFEC0','\uFEBE'},	// ض Dad
			new char[]{'\u0637','\uFEC3','\uFEC4','\uFEC2'},	// ط Tah
			new char[]{'\u0638','\uFEC7','\uFEC8','\uFEC6'},	// ظ Zah
			new char[]{'\u0639','\uFECB','\uFECC','\uFECA'},	// ع Ain
			new char[]{'\u063A','\uFECF','\uFED0','\uFECE'},	// غ Ghain
			new char[]{'\u0641','\uFED3','\uFED4','\uFED2'},	// ف Faa
			new char[]{'\u0642','\uFED7','\uFED8','\uFED6'},	// ق Qaf
			new char[]{'\u0643','\uFEDB','\uFEDC','\uFEDA'},	// ك Kaf
			new char[]{'\u0644','\uFEDF','\uFEE0','\uFEDE'},	// ل Lam
			new char[]{'\u0645','\uFEE3','\uFEE4','\uFEE2'},	// م Meem
			new char[]{'\u0646','\uFEE7','\uFEE8','\uFEE6'},	// ن Noon
			new char[]{'\u0647','\uFEEB','\uFEEC','\uFEEA'},	// ه Heh
			new char[]{'\u0648','\uFEED','\uFEEE','\uFEEE'},	// و Waw
			new char[]{'\u064A','\uFEF3','\uFEF4','\uFEF2'},	// ي Yeh
			new char[]{'\u0622','\uFE81','\uFE82','\uFE82'},	// آ Madda
			new char[]{'\u0629','\uFE93','\uFE94','\uFE94'},	// ة Teh_Marbuta
			new char[]{'\u0649','\uFEEF','\uFEF0','\uFEF0'},	// ى ALEF_MAKSURA ى
		};
		/// <summary>
		/// DO NOT USE DIRECTLY.
		/// Characters without Initial state and Medial state
		/// </summary>
		private static char[] characterWithOnlyEnd={
			'\u0623','\u0627','\u062F',
			'\u0630','\u0631','\u0632',
			'\u0648','\u0622'
		};
		/// <summary>
		/// A blueprint for contextual Arabic characters
		/// </summary>
		public class ContextCharacter{
			public char Isolated;
			public char Initial;
			public char Medial;
			public char Final;
		}
		/// <summary>
		/// Contextual Arabic characters keyed by their Isolated charcter
		/// </summary>
		private static Dictionary<char,ContextCharacter> characterContext=null;
		/// <summary>
		/// Characters without Initial state and Medial state as a List
		/// </summary>
		private static List<char> characterWithOnlyEndList=null;

		/// <summary>
		/// Translation table from ASCII character to Arabic Unicode character (western to arabic)
		/// </summary>
		private static Dictionary<char,char> numberCharacterTranslations=null;

		static ArabicTextSupport(){
			characterContext=new Dictionary<char,ContextCharacter>(contextCharacterConfiguration.Length);
			for(int cc=0;cc<contextCharacterConfiguration.Length;cc++){
				ContextCharacter cxc=new ContextCharacter();
				cxc.Isolated=contextCharacterConfiguration[cc][0];
				cxc.Initial=contextCharacterConfiguration[cc][1];
				cxc.Medial=contextCharacterConfiguration[cc][2];
				cxc.Final=contextCharacterConfiguration[cc][3];
				characterContext.Add(cxc.Isolated,cxc);
			}
			characterWithOnlyEndList=new List<char>(characterWithOnlyEnd.Length);
			for(int cc=0;cc<characterWithOnlyEnd.Length;cc++){
				characterWithOnlyEndList.Add(characterWithOnlyEnd[cc]);
			}

			numberCharacterTranslations=new Dictionary<char, char>();
			numberCharacterTranslations.Add('0','٠');
			numberCharacterTranslations.Add('1','١');
			numberCharacterTranslations.Add('2','٢');
			numberCharacterTranslations.Add('3','٣');
			numberCharacterTranslations.Add('4','٤');
			numberCharacterTranslations.Add('5','٥');
			numberCharacterTranslations.Add('6','٦');
			numberCharacterTranslations.Add('7','٧');
			numberCharacterTranslations.Add('8','٨');
			numberCharacterTranslations.Add('9','٩');
		}
		/// <summary>
		/// Has left Arabic character?
		/// </summary>
		/// <returns>
		/// True if the text and the character exist and left character in the text is an Arabic character.
		/// </returns>
		/// <param name='characterIndex'>
		/// Character index.
		/// </param>
		/// <param name='input'>
		/// Input.
		/// </param>
		private static bool HasLeftArabicCharacter(int characterIndex,string input){
			bool ret=false;
			if((characterIndex>0)&&(characterIndex<input.Length)){
				int crc=(int)input[characterIndex-1];
				//HasHardcoded Arabic Unicode Ranges
				ret=(crc>=0x0600)&&(crc<=0x06FF);
			}
			return(ret);
		}

		/// <summary>
		/// Has right Arabic character?
		/// </summary>
		/// <returns>
		/// True of the text and the character exist and the right character in the text is an Arabic character.
		/// </returns>
		/// <param name='characterIndex'>
		/// Character index in text.
		/// </param>
		/// <param name='input'>
		/// Input.
		/// </param>
		private static bool HasRightArabicCharacter(int characterIndex,string input){
			bool ret=false;
			if((characterIndex>=0)&&((characterIndex)<input.Length-1)){
				char character=(char)input[characterIndex+1];
				int crc=(int)character;
				bool wasFound=characterWithOnlyEndList.Contains(character);
				//HasHardcoded Arabic Unicode Ranges, then dismiss if it's in the special list
				ret=(crc>=0x0600)&&(crc<=0x06FF)&&(!wasFound);
			}
			return(ret);
		}

		/// <summary>
		/// Determine character state using location, validated by whether that location is an Arabic character
		/// </summary>
		/// <param name="characterIndex">
		/// Character index in input
		/// </param>
		/// <param name="input">
		/// Input text
		/// </param>
		private static CharacterState GetCharacterState(int characterIndex,string input){
			CharacterState state=CharacterState.Isolated;
			bool hasLeftChar=HasLeftArabicCharacter(characterIndex,input);
			bool hasRightChar=HasRightArabicCharacter(characterIndex,input);
			if((hasLeftChar)&&(hasRightChar))
				state=CharacterState.Medial;
			else if(hasLeftChar)
				state=CharacterState.Initial;
			else if(hasRightChar)
				state=CharacterState.Final;
			return(state);
		}

		/// <summary>
		/// Contextualizes the character in isolated form to it's contextual form
		/// </summary>
		/// <returns>
		/// Contextualized character
		/// </returns>
		/// <param name='state'>
		/// Local character state
		/// </param>
		/// <param name='character'>
		/// Input character
		/// </param>
		private static char ContextualizeCharacter(CharacterState state,char character){
			char ret=character;
			if(characterContext.ContainsKey(character)){
				ContextCharacter cxc=characterContext[character];
				switch(state){
				case CharacterState.Isolated:
					ret=cxc.Isolated;
				break;
				case CharacterState.Initial:
					ret=cxc.Initial;
				break;
				case CharacterState.Medial:
					ret=cxc.Medial;
				break;
				case CharacterState.Final:
					ret=cxc.Final;
				break;
				}
			}
			return(ret);
		}

		/// <summary>
		/// Convert a number character to language specific number character
		/// </summary>
		/// <param name="character">
		/// Western number character
		/// </param>
		private static char ConvertNumberCharacter(char character){
			char ret=character;
			if(numberCharacterTranslations.ContainsKey(character))
				ret=numberCharacterTranslations[character];
			return(ret);
		}

		/// <summary>
		/// Converts input text to contextual Arabic text
		/// </summary>
		/// <param name="input">
		/// Input text
		/// </param>
		public static string ContextualizeCharacters(string input){
			StringBuilder output=new StringBuilder(input.Length);
			for(int cc=0;cc<input.Length;cc++){
				char ctx=ContextualizeCharacter(GetCharacterState(cc,input),input[cc]);
				output.Append(ctx);
			}
			return(output.ToString());
		}

		private static bool IsNumber(char character){
			int crc=(int)character;
			return(
				((crc>=0x30)&&(crc<=0x39))
				||
				((crc>=0x0660)&&(crc<=0x0669))
			);
		}

		public static bool IsArabicCharacter(char character){
			int crc=(int)character;
			//Supports Arabic with Hardcoded Arabic Unicode Ranges
			return((crc>=0x0600)&&(crc<=0x06FF));
		}

		/// <summary>
		/// Convert all numbers in input to appropriate number characters and flip them if requested
		/// </summary>
		/// <param name="input">
		/// Input text.
		/// </param>
		/// <param name="flip">
		/// Whether or not to flip the numbers.
		/// </param>
		/// <param name="translate">
		/// Whether or not to attempt to translate the numbers to Arabic-Indic (native) numbers.
		/// </param>
		public static string ConvertNumbers(string input, bool flip, bool translate){
			StringBuilder output=new StringBuilder(input);
			for(int cc=0;cc<input.Length;cc++){
				if(IsNumber(input[cc])){
					int begin=cc;
					int end=cc+1;
					//Advance until a non-integer is found
					for(;(end<input.Length)&&(IsNumber(input[end]));end++){}
					int len=end-begin;
					//Remove int from string, re-insert with modifications
					//Modifications include flipping and translating to Arabic-Indic numbers
					//or regular numbers (back from arabic)
					char[] converted=new char[len];
					for(int cv=0;cv<len;cv++){
						int read=begin+cv;
						if(flip)
							read=(begin+(len-1))-cv;
						char converted_character=input[read];
						if(translate)
							converted_character=ConvertNumberCharacter(converted_character);
						converted[cv]=converted_character;
					}
					output.Remove(begin,len);
					output.Insert(begin,converted);
					//Skip already converted characters
					cc=end;
				}
			}
			return(output.ToString());
		}
	}
}
