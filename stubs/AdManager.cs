// Stand-in for the ad service: shows no ad, only says that one was asked for.
using UnityEngine;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();
    public void LoadPopAd() => Debug.Log("pop ad asked for");
}
