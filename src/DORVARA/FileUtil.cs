/*
 * File helpers that read a whole file as text, delete a file, or read a TextAsset from a Resources
 * folder; none of them catches errors.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;


namespace DORVARA
{
	public class FileUtil {

		public static string GetTextInFile(string filePath)
		{
			FileStream fs = new FileStream(filePath, FileMode.Open); 
			using (StreamReader sr =new StreamReader(fs))
			{
				string textStr = sr.ReadToEnd ();
				return textStr;
			}
		}
        public static void DeleteFile(string filePath)
        {            
                File.Delete(filePath);            
        }
        public static string LoadTextFileFromResources(string filePath)
        {
            // For a missing asset, Resources.Load returns null, and reading .text then throws
            // NullReferenceException.
            return ((TextAsset)Resources.Load(filePath)).text;
        }
	}
}
