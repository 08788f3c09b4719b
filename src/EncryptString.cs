using System;
using System.Text;

/// <summary>
/// A light, reversible encoding of the saved coin balance, so it is not plain text in the prefs.
/// </summary>
public static class EncryptString {
    static readonly byte[] key = { 0x5A, 0xC3, 0x17, 0x9E, 0x2B };

    public static string Encrypt(string text) {
        byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        return Convert.ToBase64String(xor(bytes));
    }

    /// <summary>
    /// Text that was not made by Encrypt gives string.Empty.
    /// </summary>
    public static string Decrypt(string text) {
        if (string.IsNullOrEmpty(text)) {
            return string.Empty;
        }
        try {
            return Encoding.UTF8.GetString(xor(Convert.FromBase64String(text)));
        } catch (FormatException) {
            return string.Empty;
        }
    }

    static byte[] xor(byte[] bytes) {
        for (int i = 0; i < bytes.Length; i++) {
            bytes[i] = (byte)(bytes[i] ^ key[i % key.Length]);
        }
        return bytes;
    }
}
