/*
 * Reports whether order() now returns something other than the string last saved under key, and
 * Renew saves the current one. Before the first Renew, hasNew is always true.
 */
using UnityEngine;
using System;

public class OrderPreference
{
    string key;
    Func<string> order;

    public OrderPreference(Func<string> order, string key)
    {
        this.order = order;
        this.key = key;
    }

    public bool hasNew()
    {
        var nowOrder = order();
        if (!PlayerPrefs.HasKey(key) || PlayerPrefs.GetString(key) != nowOrder)
        {
            return true;
        }
        return false;
    }

    public void Renew()
    {
        PlayerPrefs.SetString(key, order());
        PlayerPrefs.Save();
    }
}
