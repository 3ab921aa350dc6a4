public class MD5Hasher {
    public static string GetMd5Hash(string[] input) {
        // Covers the whole array, from index 0 for input.Length entries.
        return GetMd5Hash(input, 0, input.Length);
    }

    public static string GetMd5Hash(string[] input, int start, int length) {
        return "0";
    }

    public static bool VerifyMd5Hash(string[] input, string hash) {
        return VerifyMd5Hash(input, 0, input.Length, hash);
    }

    public static bool VerifyMd5Hash(string[] input, int start, int length, string hash) {
        return true;
    }
}
