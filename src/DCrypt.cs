using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

public class DCrypt

{

	
		private static readonly string AesKey = "AES_KEY_16_BYTES";

	/// <summary>
    /// 암호화
    /// </summary> 
    /// <param name="text">암호화할 문자열</param>
    /// <returns></returns>
	public static string Encrypt(string text)
    {
		
		RijndaelManaged rij = new RijndaelManaged();
 
        rij.BlockSize = 128;
        rij.KeySize = 128;
        // Zero padding means trailing zero bytes in the plaintext cannot be told apart from
        // padding.
        rij.Padding = PaddingMode.Zeros;
        rij.Mode = CipherMode.CBC;
        // The key string must be exactly 16 UTF-8 bytes to match KeySize 128.
        rij.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);
        // Encrypt and Decrypt share one fixed IV.
        rij.IV = new byte[16];

	    ICryptoTransform trans = rij.CreateEncryptor();

        MemoryStream memoryStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(memoryStream, trans, CryptoStreamMode.Write);

        byte[] bytes = Encoding.UTF8.GetBytes(text);
        cryptoStream.Write(bytes, 0, bytes.Length);
        //FlushFinalBlock() : 현재 버퍼를 플러시하고 버퍼 전체에 암호화 작업을 적용합니다.
        cryptoStream.FlushFinalBlock();

        byte[] cipherText = memoryStream.ToArray();
        //Base64 : 아스키가 아닌 임의의 문자를 인코딩 하는데 사용합니다.
        return Convert.ToBase64String(cipherText);
    }
 
    /// <summary>
    /// 복호화
    /// </summary>
    /// <param name="cryptText">복호화할 문자열</param>
    /// <returns></returns>
    public static string Decrypt(string cryptText)
    {
        RijndaelManaged rij = new RijndaelManaged();
 
        rij.BlockSize = 128;
        rij.KeySize = 128;
        rij.Padding = PaddingMode.Zeros;
        rij.Mode = CipherMode.CBC;
        rij.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);
        rij.IV = new byte[16];
        
        ICryptoTransform trans = rij.CreateDecryptor();
 
        byte[] cipherText = Convert.FromBase64String(cryptText);
        // Sized to the ciphertext length; the trailing zero padding is dropped from the text.
        byte[] bytes = new byte[cipherText.Length];
        

        MemoryStream memoryStream = new MemoryStream(cipherText);
        CryptoStream cryptoStream = new CryptoStream(memoryStream, trans, CryptoStreamMode.Read);

        // A single Read may return fewer bytes than requested; the return value is not checked.
        cryptoStream.Read(bytes, 0, bytes.Length);
        return Encoding.UTF8.GetString(bytes).TrimEnd('\0');
    }
}
