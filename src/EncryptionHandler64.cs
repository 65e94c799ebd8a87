using System;
using System.Text;

/// <summary>
/// Keeps numbers (gems, high score, flags, selected character) in PlayerPrefs as Base64 text.
/// </summary>
public class EncryptionHandler64 {

	public static string Encrypt(string value)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
	}
	
	/// <summary>
	/// An empty or unreadable string is 0, as first launch reads keys never written.
	/// </summary>
	public static long Decrypt(string value)
	{
		long number = 0;
		try
		{
			long.TryParse(Encoding.UTF8.GetString(Convert.FromBase64String(value)), out number);
		}
		catch(FormatException)
		{
		}
		return number;
	}
}
