using System.Security.Cryptography;
using System.Text;

namespace Talmenix.Framework.Extension
{
	public class FileUtility
	{
		/// <summary>
		/// Lower-case hex MD5 of the text's UTF-8 bytes.
		/// </summary>
		public static string GetMD5Hash(string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
			var builder = new StringBuilder();
			foreach (byte b in hash)
			{
				builder.Append(b.ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
