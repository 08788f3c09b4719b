/*
 * Stores the coin balance encrypted in PlayerPrefs; a missing key reads as 0, and adding clamps at
 * zero, so 5 plus -8 saves 0.
 */
using UnityEngine;

public static class CoinPref {

    static string coinKey = "abcd";
    public static void addCoin(int number)
    {
        PlayerPrefs.SetString(coinKey,EncryptString.Encrypt( Mathf.Max(0, getCoin() + number).ToString()));
        PlayerPrefs.Save();
    }

    public static int getCoin()
    {
        if (!PlayerPrefs.HasKey(coinKey))
        {
            return 0;
        }
        return FuncStr.parseInt(EncryptString.Decrypt(PlayerPrefs.GetString(coinKey)));
    }

    
}
