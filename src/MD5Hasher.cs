/// <summary>
/// Produces and checks an MD5 fingerprint of a run of strings; the whole-array overloads cover the
/// full array, and verification matches hex text without regard to letter case, so uppercase
/// digests also pass.
/// </summary>
public class MD5Hasher {
    public static string GetMd5Hash(string[] input) {
        return GetMd5Hash(input, 0, input.Length);
    }

    public static string GetMd5Hash(string[] input, int start, int length) {
        // The lines joined by newlines, as UTF-8; the hash in lowercase hex.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", input, start, length));
        return System.Convert.ToHexString(System.Security.Cryptography.MD5.HashData(bytes)).ToLowerInvariant();
    }

    public static bool VerifyMd5Hash(string[] input, string hash) {
        return VerifyMd5Hash(input, 0, input.Length, hash);
    }

    public static bool VerifyMd5Hash(string[] input, int start, int length, string hash) {
        return string.Equals(GetMd5Hash(input, start, length), hash, System.StringComparison.OrdinalIgnoreCase);
    }
}
