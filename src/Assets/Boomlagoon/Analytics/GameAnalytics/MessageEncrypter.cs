/*
 * Computes an MD5 digest over the UTF-8 bytes of the data with the secret key appended, returned
 * as lowercase hex.
 */
using System.Text;
using System;
using System.Security.Cryptography;

namespace Boomlagoon.Analytics.GameAnalytics {
	public class MessageEncrypter {
		private readonly string secretKey;
		
		public MessageEncrypter(string secretKey) {
			this.secretKey = secretKey;
		}
		
		public string GetHash(string data) {
			var md5 = new MD5CryptoServiceProvider();
			var dataBytes = Encoding.UTF8.GetBytes(data + secretKey);
			var hash = md5.ComputeHash(dataBytes);
			var hex = "";
			foreach (var x in hash) {
				// Each byte becomes two lowercase hex digits, so the 16-byte digest yields 32
				// characters.
				hex += String.Format("{0:x2}", x);
			}
			return hex;
		}
	}
}
