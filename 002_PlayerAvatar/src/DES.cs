/*
 * Provides symmetric DES encryption of byte arrays, with base64 string wrappers for text
 * transport. Encrypt and Decrypt each write the bytes through a write-mode CryptoStream into a
 * MemoryStream and copy the result out. The string wrappers convert the message as UTF-8 and the
 * key as ASCII.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class DES {
    public static string DecryptFromBase64 (string base64, string key) {
        byte[] messageBytes = System.Convert.FromBase64String (base64);
        // Key text is read as ASCII, and DES needs exactly 8 key bytes, so a key of any other
        // length makes the provider throw.
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes (key);

        return Decrypt (messageBytes, keyBytes);
    }

    public static string Decrypt (byte[] encryptedMessageBytes, byte[] passwordBytes) {
        // The same bytes serve as both key and IV, so only data from Encrypt with the same key
        // decrypts here.
        ICryptoTransform decryptor = new DESCryptoServiceProvider ().CreateDecryptor (passwordBytes, passwordBytes);
        CryptoStreamMode mode = CryptoStreamMode.Write;

        MemoryStream memStream = new MemoryStream ();
        CryptoStream cryptoStream = new CryptoStream (memStream, decryptor, mode);

        cryptoStream.Write (encryptedMessageBytes, 0, encryptedMessageBytes.Length);
        // FlushFinalBlock processes the last padded block; without it the final block never
        // reaches memStream. A wrong key usually makes this call throw on bad padding.
        cryptoStream.FlushFinalBlock ();

        // The whole stream is read back from position 0 into an array sized to its length.
        byte[] plainTextBytes = new byte[memStream.Length];
        memStream.Position = 0;
        memStream.Read (plainTextBytes, 0, plainTextBytes.Length);

        return Encoding.UTF8.GetString (plainTextBytes);
    }

    public static string EncryptToBase64 (string message, string key) {
        // The message is taken as UTF-8, which matches the UTF-8 decoding at the end of Decrypt.
        byte[] messageBytes = System.Text.Encoding.UTF8.GetBytes (message);
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes (key);

        return System.Convert.ToBase64String (Encrypt (messageBytes, keyBytes));
    }

    public static byte[] Encrypt (byte[] messageBytes, byte[] passwordBytes) {
        ICryptoTransform encryptor = new DESCryptoServiceProvider ().CreateEncryptor (passwordBytes, passwordBytes);
        CryptoStreamMode mode = CryptoStreamMode.Write;

        MemoryStream memStream = new MemoryStream ();
        CryptoStream cryptoStream = new CryptoStream (memStream, encryptor, mode);

        cryptoStream.Write (messageBytes, 0, messageBytes.Length);
        cryptoStream.FlushFinalBlock ();

        byte[] encryptedMessageBytes = new byte[memStream.Length];
        memStream.Position = 0;
        memStream.Read (encryptedMessageBytes, 0, encryptedMessageBytes.Length);

        return encryptedMessageBytes;
    }
}
