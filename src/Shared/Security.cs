using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Bralerio.Shared
{
	/// <summary>
	///  Contains various methods for cryptography at the client side
	/// </summary>
	internal class Security
	{

		#region Init Vectors
		
		/// <summary>
		/// 16 bytes, matching Rijndael's default 128-bit block size. Encrypt256 and Decrypt256 must
		/// share it.
		/// </summary>
		private byte[] VECTOR_IV_256 = new byte[]{
													 0x77,	0x01,	0x1f,	0xc0,	0xe8,	0xf1,	0x39,	0x91,
													 0x78,	0x3c,	0x39,	0x8d,	0x72,	0x87,	0x8b,	0xb6
												 };

		private string SEED_KEY_BASE = "SEED_KEY_BASE_PLACEHOLDER_VALUE";

		// Init Vector with Key Length 64 bits
		private byte[] VECTOR_IV_64 = new byte[]{
													0xaa,	0xbb,	0xcc,	0xdd,	0xee,	0xff,	0x12,	0x78
												};
		#endregion
		internal Security(){}

		/// <summary>
		/// Builds a 24-byte key, so Rijndael runs with a 192-bit key. The key is trimmed and
		/// upper-cased, so keys differing only in case or surrounding spaces encrypt alike.
		/// </summary>
		private byte[] GetByteKeys256( string strKey )
		{
			UTF8Encoding  encoding = null;
			byte[] byteKeyT={};
			try
			{
				encoding = new UTF8Encoding(); 
				strKey = strKey.Trim().ToUpper();
				strKey += SEED_KEY_BASE;
				// Throws ArgumentOutOfRangeException if the combined string is under 24
				// characters.
				strKey = strKey.Substring(0,24);
				byteKeyT = encoding.GetBytes(strKey);
				// 24 characters give at least 24 UTF-8 bytes, so this only ever truncates. A key
				// holding "é" (2 bytes) loses its last byte.
				Array.Resize(ref byteKeyT, 24);
				return byteKeyT;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
			}
		}
		/// <summary>
		/// Upper-cases the key, pads it with spaces and cuts it to 8 characters: "abc" becomes "ABC
		/// ". A null key throws at Trim.
		/// </summary>
		private byte[] GetByteKeys64( string strKey )
		{
			UTF8Encoding encoding = null;
			byte[] byteKeyT={};
			try
			{
				encoding = new UTF8Encoding(); 
				strKey = strKey.Trim().ToUpper();
				strKey = strKey.PadRight(8, ' ');
				strKey = strKey.Substring(0,8);
				byteKeyT = encoding.GetBytes(strKey);
				// DES needs exactly 8 key bytes. Non-ASCII characters can give more, and the extra
				// bytes are dropped.
				Array.Resize(ref byteKeyT, 8);
				return byteKeyT;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
			}
		}

		/// <summary>
		/// Same as Encrypt: DES with the 8-byte key and VECTOR_IV_64.
		/// </summary>
		internal string Encrypt64( string strKey, string strString )
		{
			try
			{
				return Encrypt(strKey,strString);
			}
			catch
			{
				throw;
			}
		}


		internal string Decrypt64( string strKey, string strString )
		{
			try
			{
				return Decrypt(strKey,strString);
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Returns Base64 of the DES ciphertext of the UTF-8 text. Decrypt reverses it only with a
		/// key that maps to the same 8 bytes.
		/// </summary>
		internal string Encrypt( string strKey, string strString )
		{
			UTF8Encoding encoding = null;
			byte[] keys=null;
			byte[] bytes=null;
			MemoryStream ms = null;
			CryptoStream cryptoStream=null;
			SymmetricAlgorithm encAlgorithm=null;
			string strReturn="";
			try
			{
				//1.obtain key.
				keys = GetByteKeys64(strKey);
				//2.encrypt.
				//2a - Instantiate encoding.
				encoding = new UTF8Encoding();
				//2b - convert string to byte array
				bytes = encoding.GetBytes(strString);
				//2c - Instantiate memory stream.
				ms = new MemoryStream();
				//2d - Instantiate Symmetric algorithm w/ specified init vector.    
				encAlgorithm = new DESCryptoServiceProvider();
				//2e - Instantiate crypto stream.
				cryptoStream = new CryptoStream(ms,encAlgorithm.CreateEncryptor( keys, VECTOR_IV_64 ),CryptoStreamMode.Write);
				//2f - Write encrypted data to crypto stream.
				cryptoStream.Write(bytes,0,bytes.Length);
				//2g - Flush Stream.
				cryptoStream.FlushFinalBlock();
				//3.convert to string.
				strReturn=Convert.ToBase64String(ms.ToArray());
				return strReturn;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
				keys=null;
				bytes=null;
				ms = null;
				encAlgorithm=null;
				cryptoStream=null;
				strReturn="";
			}
		}
		/// <summary>
		/// Input must be Base64. A wrong key usually fails at FlushFinalBlock with a
		/// CryptographicException for bad padding. The output is read back as UTF-8.
		/// </summary>
		internal string Decrypt( string strKey, string strString )
		{
			UTF8Encoding encoding = null;
			byte[] keys=null;
			byte[] bytes=null;
			MemoryStream ms = null;
			string strReturn="";
			SymmetricAlgorithm encAlgorithm=null;
			CryptoStream cryptoStream=null;
			try
			{
				//1.obtain key.
				keys = GetByteKeys64(strKey);
				//2.decrypt.
				//2a - Instantiate encoding.
				encoding = new UTF8Encoding();
				//2b - convert base64 string to byte array.
				bytes = Convert.FromBase64String(strString);
				//2c - Instantiate memory stream.
				ms = new MemoryStream();
				//2d - Instantiate Symmetric algorithm w/ specified init vector.    
				encAlgorithm = new DESCryptoServiceProvider();
				//2e - Instantiate crypto stream.
				cryptoStream = new CryptoStream(ms,encAlgorithm.CreateDecryptor( keys, VECTOR_IV_64 ),CryptoStreamMode.Write);
				//2f - Write encrypted data to crypto stream.
				cryptoStream.Write(bytes,0,bytes.Length);
				//2g - Flush Stream.
				cryptoStream.FlushFinalBlock();
				//3.convert to string.
				strReturn = encoding.GetString( ms.ToArray());
				return strReturn;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
				keys=null;
				bytes=null;
				ms = null;
				strReturn="";
				encAlgorithm=null;
				cryptoStream=null;
			}
		}

		internal string Encrypt256( string strKey, string strString )
		{
			UTF8Encoding encoding = null;
			byte[] keys=null;
			byte[] bytes=null;
			MemoryStream ms = null;
			CryptoStream cryptoStream=null;
			string strReturn="";
			SymmetricAlgorithm encAlgorithm=null;
			try
			{
				//1.obtain key.
				keys = GetByteKeys256(strKey);
				//2.encrypt.
				//2a - Instantiate encoding.
				encoding = new UTF8Encoding();
				//2b - convert string to byte array
				bytes = encoding.GetBytes(strString);
				//2c - Instantiate memory stream.
				ms = new MemoryStream();
				//2d - Instantiate Symmetric algorithm w/ specified init vector.    
				encAlgorithm = new RijndaelManaged();
				//2e - Instantiate crypto stream.
				cryptoStream = new CryptoStream(ms,encAlgorithm.CreateEncryptor( keys, VECTOR_IV_256 ),CryptoStreamMode.Write);
				//2f - Write encrypted data to crypto stream.
				cryptoStream.Write(bytes,0,bytes.Length);
				//2g - Flush Stream.
				cryptoStream.FlushFinalBlock();
				//3.convert to string.
				strReturn=Convert.ToBase64String(ms.ToArray());
				return strReturn;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
				keys=null;
				bytes=null;
				ms = null;
				encAlgorithm=null;
				cryptoStream=null;
				strReturn="";
			}
		}
		internal string Decrypt256( string strKey, string strString )
		{
			UTF8Encoding encoding = null;
			byte[] keys=null;
			byte[] bytes=null;
			MemoryStream ms = null;
			CryptoStream cryptoStream=null;
			string strReturn="";
			SymmetricAlgorithm encAlgorithm=null;
			try
			{
				//1.obtain key.
				keys = GetByteKeys256(strKey);
				//2.decrypt.
				//2a - Instantiate encoding.
				encoding = new UTF8Encoding();
				//2b - convert base64 string to byte array.
				bytes = Convert.FromBase64String(strString);
				//2c - Instantiate memory stream.
				ms = new MemoryStream();
				//2d - Instantiate Symmetric algorithm w/ specified init vector.    
				encAlgorithm = new RijndaelManaged();
				//2e - Instantiate crypto stream.
				cryptoStream = new CryptoStream(ms,encAlgorithm.CreateDecryptor( keys, VECTOR_IV_256 ),CryptoStreamMode.Write);
				//2f - Write encrypted data to crypto stream.
				cryptoStream.Write(bytes,0,bytes.Length);
				//2g - Flush Stream.
				cryptoStream.FlushFinalBlock();
				//3.convert to string.
				strReturn = encoding.GetString( ms.ToArray());
				return strReturn;
			}
			catch
			{
				throw;
			}
			finally
			{
				encoding = null;
				keys=null;
				bytes=null;
				ms = null;
				strReturn="";
				encAlgorithm=null;
				cryptoStream=null;
			}
		}
		/// <summary>
		/// Reads from position 0, so the input must be seekable. The CryptoStream is never
		/// disposed, so the returned stream stays open. It is left at its end, so reset Position
		/// before reading it.
		/// </summary>
		internal MemoryStream EncryptStream256( string strKey, Stream inputStream )
		{
			byte[] keys=null;
			MemoryStream returnStream=null;
			byte[] bytes=null;
			int bytesRead=0;
			SymmetricAlgorithm encAlgorithm=null;
			CryptoStream cryptoStream=null;
			try
			{
				//1. obtain key
				bytes = new byte[1000];
				keys = GetByteKeys256(strKey);
				returnStream = new MemoryStream();
				encAlgorithm = new RijndaelManaged();
				cryptoStream = new CryptoStream(returnStream,encAlgorithm.CreateEncryptor( keys, VECTOR_IV_256 ),CryptoStreamMode.Write);
				//2. read in chunks, encrypt and write it to return memory stream.
				inputStream.Position=0;
				// Copies in 1000-byte chunks. FlushFinalBlock afterwards writes the padded last
				// block, without which the output would be short.
				while((bytesRead=inputStream.Read(bytes,0,1000))>0)
				{
					cryptoStream.Write(bytes,0,bytesRead);
				}
				//3. set it to return.
				cryptoStream.FlushFinalBlock();
				returnStream.Flush();
				return returnStream;
			}
			catch
			{
				throw;
			}
			finally
			{
				keys=null;
				encAlgorithm=null;
				cryptoStream=null;
				bytes=null;
			}
		}
		/// <summary>
		/// Same contract as EncryptStream256. A wrong key or truncated input throws at
		/// FlushFinalBlock.
		/// </summary>
		internal MemoryStream DecryptStream256( string strKey, Stream inputStream )
		{
			MemoryStream returnStream=null;
			byte[] keys=null;
			byte[] bytes=null;
			int bytesRead=0;
			CryptoStream cryptoStream=null;
			SymmetricAlgorithm encAlgorithm=null;
			try
			{
				//1. obtain keys
				bytes = new byte[1000];
				keys = GetByteKeys256(strKey);
				returnStream = new MemoryStream();
				encAlgorithm = new RijndaelManaged();
				cryptoStream = new CryptoStream(returnStream,encAlgorithm.CreateDecryptor( keys, VECTOR_IV_256 ),CryptoStreamMode.Write);
				//2. read a chunk, decrypt it and write it to return memory stream.
				inputStream.Position=0;
				while((bytesRead=inputStream.Read(bytes,0,1000))>0)
				{
					cryptoStream.Write(bytes,0,bytesRead);
				}
				//3. set it to return.
				cryptoStream.FlushFinalBlock();
				returnStream.Flush();
				//4. return
				return returnStream;
			}
			catch
			{
				throw;
			}
			finally
			{
				encAlgorithm=null;
				cryptoStream=null;
				bytes=null;
				keys=null;
			}
		}
		/// <summary>
		/// The existence check applies only to FileMode.Open and raises a plain Exception. Other
		/// modes leave creating or overwriting to FileStream. The caller must close the returned
		/// stream.
		/// </summary>
		internal Stream OpenFile( string fileName, FileMode fileMode, FileAccess fileAccess )
		{
			Stream returnStream=null;
			FileInfo fileInfo=null;
			try
			{
				fileInfo = new FileInfo( fileName );
				if( !fileInfo.Exists && fileMode == FileMode.Open )
					throw( new Exception("System exception occured in Security. File does not exists.") );
				returnStream = new FileStream(fileName, fileMode, fileAccess);
				return returnStream;
			}
			catch 
			{
				throw;
			}
			finally
			{
				fileInfo=null;
			}
		}

		internal void EncryptFile256( string strKey, string fileNameInput, string fileNameOutput )
		{
			Stream inputFile=null;
			Stream outputFile=null;
			MemoryStream returnStream=null;
			try
			{
				inputFile = OpenFile(fileNameInput,FileMode.Open,FileAccess.Read);
				// The output is created or truncated before encryption runs, so a failure
				// afterwards leaves it empty. The whole result is held in memory first.
				outputFile = OpenFile(fileNameOutput,FileMode.Create,FileAccess.Write);
				returnStream = EncryptStream256(strKey,inputFile);
				// WriteTo copies the whole buffer regardless of Position, so the end position left
				// by EncryptStream256 does not matter.
				returnStream.WriteTo(outputFile);
			}
			catch
			{
				throw;
			}
			finally
			{
				if( inputFile != null )
					inputFile.Close();
				if( outputFile != null )
					outputFile.Close();
				returnStream=null;
			}
		}
		internal void DecryptFile256( string strKey, string fileNameInput, string fileNameOutput )
		{
			Stream inputFile=null;
			Stream outputFile=null;
			MemoryStream returnStream=null;
			try
			{
				inputFile = OpenFile(fileNameInput,FileMode.Open,FileAccess.Read);
				outputFile = OpenFile(fileNameOutput,FileMode.Create,FileAccess.Write);
				returnStream = DecryptStream256(strKey,inputFile);
				returnStream.WriteTo(outputFile);
			}
			catch
			{
				throw;
			}
			finally
			{
				if( inputFile != null )
					inputFile.Close();
				if( outputFile != null )
					outputFile.Close();
				returnStream=null;
			}
		}
	}
}
