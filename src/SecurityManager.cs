using UnityEngine;
using System;

using System.Text;
using System.Security.Cryptography;
using System.IO;

/// <summary>
/// Lazily created single instance. One AES-256-CBC cipher and one MD5 hasher are reused by every
/// call.
/// </summary>
internal class SecurityManager
{
	private RijndaelManaged m_Aes;
	private MD5 m_Md5Hash;

	private string m_key = "REPLACE_WITH_32_BYTE_SECRET_KEY!"; // must be 32byte

	private byte[] m_iV = new byte[] 
	{
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
	};

	private SecurityManager()
	{
		m_Aes = new RijndaelManaged();
		m_Aes.KeySize = 256;
		m_Aes.BlockSize = 128;
		m_Aes.Mode = CipherMode.CBC;
		m_Aes.Padding = PaddingMode.PKCS7;
		// The UTF-8 bytes of m_key must be exactly 32 to match KeySize 256, otherwise setting Key
		// throws.
		m_Aes.Key = Encoding.UTF8.GetBytes(m_key);
		m_Aes.IV = m_iV;

		m_Md5Hash = MD5.Create();
	}

	static SecurityManager m_instance = null;

	public static SecurityManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new SecurityManager();
			}
			
			return m_instance; 
		}
	}
	
	public void Init()
	{
	}

	public string GetMd5Hash( byte[] input )
	{
		byte[] data = m_Md5Hash.ComputeHash(input);

		// Create a new Stringbuilder to collect the bytes
		// and create a string.
		StringBuilder sBuilder = new StringBuilder();
		
		// Loop through each byte of the hashed data 
		// and format each one as a hexadecimal string.
		for (int i = 0; i < data.Length; i++)
		{
			// x2 gives two lowercase hex digits per byte, so the 16-byte MD5 becomes a
			// 32-character string.
			sBuilder.Append(data[i].ToString("x2"));
		}
		
		// Return the hexadecimal string.
		return sBuilder.ToString();
	}

	// Hash an input string and return the hash as
	// a 32 character hexadecimal string.
	public string GetMd5Hash( string input )
	{
		return GetMd5Hash( Encoding.UTF8.GetBytes(input) );
	}
	
	// Verify a hash against a string.
	public bool VerifyMd5Hash( byte[] input, string hash )
	{
		// Hash the input.
		string hashOfInput = GetMd5Hash(input);
		
		// Create a StringComparer an comare the hashes.
		StringComparer comparer = StringComparer.OrdinalIgnoreCase;
		
		// The comparison ignores case, so uppercase hex hashes also match.
		if (0 == comparer.Compare(hashOfInput, hash))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	// Verify a hash against a string.
	public bool VerifyMd5Hash( string input, string hash )
	{
		return VerifyMd5Hash( Encoding.UTF8.GetBytes(input), hash );
	}

	public string AES_encrypt( string Input )
	{
		var encryptor = m_Aes.CreateEncryptor(m_Aes.Key, m_Aes.IV);

		byte[] encrypted = null;
		using (var ms = new System.IO.MemoryStream())
		{
			using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
			{
				var bytes = Encoding.UTF8.GetBytes(Input);
				cs.Write(bytes, 0, bytes.Length);
			}
			// ToArray is read only after the CryptoStream is disposed, because disposing flushes
			// the final padded block.
			encrypted = ms.ToArray();
		}
		return Convert.ToBase64String(encrypted);
	}

	public string AES_decrypt( string Input )
	{
		var decryptor = m_Aes.CreateDecryptor();

		byte[] decrypted = null;
		using (var ms = new System.IO.MemoryStream())
		{
			using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
			{
				var base64 = Convert.FromBase64String(Input);
				cs.Write(base64, 0, base64.Length);
			}
			// The plaintext is complete only after disposal, which removes the PKCS7 padding.
			decrypted = ms.ToArray();
		}

		return Encoding.UTF8.GetString(decrypted);
	}

	public string EncryptString( string str )
	{
		string _temp = AES_encrypt( str );

		// The output is the 32-character hex MD5 of the Base64 ciphertext, followed by that
		// ciphertext. DecryptString splits at 32.
		return GetMd5Hash(_temp) + _temp;
	}

	public string DecryptString( string str )
	{
		try{
			// Input shorter than 32 characters throws here, lands in the catch and returns null.
			string _hash = str.Substring(0,32);
			string _temp = str.Substring(32);

			// A hash mismatch returns null without trying to decrypt.
			if(_hash.CompareTo( GetMd5Hash(_temp) ) != 0 ){
				return null;
			}else{
				return AES_decrypt( _temp );
			}

		}catch( Exception e ){
			// Bad Base64 or padding errors are also logged and return null, so every failure looks
			// the same to callers.
			Debug.LogError (e);
			return null;
		}
	}
}
