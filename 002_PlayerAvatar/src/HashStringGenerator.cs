/*
 * Produces the MD5 digest of a string's UTF-8 bytes as lowercase hex. Each of the 16 digest bytes
 * becomes two characters, for example 10 becomes "0a", giving 32 in all.
 */
using System.Text;
using System.Security.Cryptography;

public class HashStringGenerator {
    public static string GenerateMd5Hash (string input) {
        byte[] hash = null;

        using (MD5 md5 = MD5.Create ()) {
            hash = md5.ComputeHash (Encoding.UTF8.GetBytes (input));
        }

        if (hash == null) {
            return "";
        }

        StringBuilder sb = new StringBuilder ();

        for (int i = 0; i < hash.Length; i++) {
            sb.Append (hash[i].ToString ("x2"));
        }

        return sb.ToString ();
    }
}
