/*
 * Starts Facebook SDK setup once per run; the static flag is shared by every instance.
 */
using Facebook.Unity;
using UnityEngine;

public class FBInitialize : MonoBehaviour
{
	void Start()
	{
		if (initialized) return;
		initialized = true;
		FB.Init(OnInitCompleted, OnHideUnity);
	}

	static bool initialized = false;
	
	void OnHideUnity(bool isUnityShown)
	{
		
	}
	
	void OnInitCompleted()
	{
		
	}
}
