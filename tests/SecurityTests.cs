/*
 * Tests for Security. Text encrypted with a key containing an accented letter must decrypt back
 * through both the plain and the 256 methods. A file encryption and decryption written over longer
 * existing files must leave exactly the new content.
 */
using System.IO;
using Bralerio.Shared;
using Xunit;

namespace Bralerio.Tests
{
	public class SecurityTests
	{
		[Fact]
		public void AKeyWithAccentedLettersEncryptsAndDecrypts()
		{
			Security security = new Security();

			Assert.Equal("Northwind Bank", security.Decrypt("Clé", security.Encrypt("Clé", "Northwind Bank")));
			Assert.Equal("Northwind Bank", security.Decrypt256("Clé", security.Encrypt256("Clé", "Northwind Bank")));
		}

		[Fact]
		public void FilesWrittenOverLongerFilesHoldOnlyTheNewContent()
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			string plain = Path.Combine(folder, "plain.txt");
			string encrypted = Path.Combine(folder, "encrypted.bin");
			string decrypted = Path.Combine(folder, "decrypted.txt");
			Security security = new Security();
			File.WriteAllText(plain, "NAV 101.25");
			// Both targets are pre-filled with 100 characters, so any bytes left over from the old
			// file would show up in the read-back.
			File.WriteAllText(encrypted, new string('x', 100));
			File.WriteAllText(decrypted, new string('x', 100));

			security.EncryptFile256("Key", plain, encrypted);
			security.DecryptFile256("Key", encrypted, decrypted);

			Assert.Equal("NAV 101.25", File.ReadAllText(decrypted));
			// The folder is deleted only when the assert passes.
			Directory.Delete(folder, true);
		}
	}
}
