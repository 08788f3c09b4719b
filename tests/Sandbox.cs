/*
 * Gives each test fresh copies of the engine, game, host and test assemblies, loaded into a
 * collectible load context, along with its own temporary data folder. Run finds the body's method
 * again inside the freshly loaded test assembly and invokes it there, so static fields start over
 * for every test. Afterwards it unloads the context and removes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in fresh copies of the engine stand-in, the game and the host, so each test starts
/// with the game's static state new, and with its own saved-data folder.
/// </summary>
public static class Sandbox
{
    class Context : AssemblyLoadContext
    {
        readonly string dir = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);
        public Context() : base(true) { }
        /// <summary>
        /// Returning null hands every other assembly, such as xunit and the framework, to the
        /// default context, so those types are shared with the caller.
        /// </summary>
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(dir, name.Name + ".dll");
            bool own = name.Name == "UnityEngine" || name.Name == "Assembly-CSharp" || name.Name == "Host" || name.Name == "Tests";
            return own && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static void Run(Action body)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
        Context context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyName(new AssemblyName("Tests"));
            // The body must be a static parameterless method, because it is looked up by declaring
            // type and name in the new copy and invoked with no target.
            MethodInfo method = tests.GetType(body.Method.DeclaringType.FullName)
                .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            method.Invoke(null, null);
        }
        catch (TargetInvocationException ex)
        {
            // Rethrows the body's own exception with its stack trace kept, so assertion failures
            // show their real source.
            ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
        }
        finally
        {
            context.Unload();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            // If the folder is still in use, it is left behind rather than failing the test.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }
}
