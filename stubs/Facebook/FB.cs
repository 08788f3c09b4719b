// Stand-in for the Facebook SDK for Unity: Init only marks the SDK initialized, prints a line and calls back.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("[facebook] init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }
    }
}
