using System.Security.Cryptography;
using System.Text;

public class Md5
{
	/// <summary>
	/// The lowercase hex MD5 of the string's UTF-8 bytes, as the game server signs with.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		return Convert.ToHexString(hashBytes).ToLowerInvariant();
	}
}
