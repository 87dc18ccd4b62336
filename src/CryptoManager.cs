/*
 * Encrypts and decrypts XML files by replacing everything under the root element with one Base64
 * text node that holds the ciphertext. EncryptXML and DecryptXML handle the XML side and call
 * Encrypt and Decrypt. Both of those use Rijndael in ECB mode with PKCS7 padding and a key built
 * from the UTF-8 bytes of the same fixed string, so the two strings must stay identical or nothing
 * decrypts.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

public class CryptoManager 
{
	public static string DecryptXML(string aFileName)
	{
		XmlDocument xmlDoc				= new XmlDocument();
		xmlDoc.XmlResolver				= null;
		try
		{
			xmlDoc.Load(aFileName);
		}
		catch (Exception e)
		{
			// A failed load is logged rather than thrown, and the empty string tells the caller it
			// failed.
			GeneralManager.Instance.LogToFileOrConsole("DECRYPTING ERROR. " + e.Message, true);
			return string.Empty;
		}
		XmlElement root					= xmlDoc.DocumentElement;

		// Only a root with exactly one child and non-empty text is treated as encrypted. Any other
		// file is returned as its unchanged outer XML, so plain files pass through.
		if (root.ChildNodes.Count == 1 && root.InnerText.Length > 0)
		{
			string	innerText			= Decrypt(root.InnerText);
			if (innerText == string.Empty)
			{
				return string.Empty;
			}
			root.InnerXml				= innerText;
		}
		
		return root.OuterXml;
	}
	
	public static void EncryptXML(string aFileName)
	{
		XmlDocument xmlDoc				= new XmlDocument();
		xmlDoc.XmlResolver				= null;
		xmlDoc.Load(aFileName);
		XmlElement root					= xmlDoc.DocumentElement;
		
		// Encrypt inner xml string.
		string innerText				= Encrypt(root.InnerXml);
		
		// Remove all inner nodes from root node, so,
		// only root node will appear in saved xml file.
		root.RemoveAll();
		// XmlElement.RemoveAll also strips the root's attributes, so only the element name
		// survives next to the ciphertext.
		root.InnerText					= innerText;
		
		xmlDoc.Save(aFileName);
	}
	
	// Decrypt the given string. Will return an empty string in case of an error
    public static string Decrypt(string toDecrypt)
	{
		string provider					= "REPLACE_WITH_YOUR_32_CHAR_KEY_00";
		byte[] key						= System.Text.Encoding.UTF8.GetBytes(provider);

		System.Security.Cryptography.RijndaelManaged csp = new System.Security.Cryptography.RijndaelManaged();
		
		csp.Key							= key;
		csp.Mode						= System.Security.Cryptography.CipherMode.ECB;
		csp.Padding						= System.Security.Cryptography.PaddingMode.PKCS7;
		
		System.Security.Cryptography.ICryptoTransform ICT_Decryptor = csp.CreateDecryptor();

		try 
		{
			byte[] inputText			= System.Convert.FromBase64String(toDecrypt);
			// FromBase64String and TransformFinalBlock are the calls that throw on text that isn't
			// valid Base64 or on bad padding.
			byte[] outputText			= ICT_Decryptor.TransformFinalBlock(inputText, 0, inputText.Length);
			return System.Text.Encoding.UTF8.GetString(outputText);
		}
		catch (Exception E)
		{
			GeneralManager.Instance.LogToFileOrConsole("[ CRYPTO MANAGER ] Decrypt EXCEPTION!!! - " + E, true);
			return string.Empty;
		}
    }
	
    public static string Encrypt(string toEncrypt)
	{
		string provider					= "REPLACE_WITH_YOUR_32_CHAR_KEY_00";
		byte[] key						= System.Text.Encoding.UTF8.GetBytes(provider);
		byte[] inputText				= System.Text.Encoding.UTF8.GetBytes(toEncrypt);
		
		System.Security.Cryptography.RijndaelManaged csp = new System.Security.Cryptography.RijndaelManaged();
		
		csp.Key							= key;
		csp.Mode						= System.Security.Cryptography.CipherMode.ECB;
		csp.Padding						= System.Security.Cryptography.PaddingMode.PKCS7;
		
		System.Security.Cryptography.ICryptoTransform ICT_Encryptor = csp.CreateEncryptor();
		
		// Unlike Decrypt, nothing is caught here, so failures reach the caller.
		byte[] outputText				= ICT_Encryptor.TransformFinalBlock(inputText, 0, inputText.Length);

		return System.Convert.ToBase64String(outputText, 0 , outputText.Length);
    }

}
