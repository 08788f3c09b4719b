// The resources the scripts load (what Unity's Resources folders would hold), built in code.
namespace Host
{
    public static partial class Assets
    {
        static bool registered;
        public static void Register()
        {
            if (registered) return;
            registered = true;
            RegisterMenus();
            RegisterGame();
        }
    }
}
