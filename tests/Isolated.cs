using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a test in a fresh load of the game, the stand-ins and the host, so each test starts
    /// with new static state (singletons, SaveData) and an empty profile folder, as a new install
    /// would. A test starts with `if (Isolated.Run(this)) return;`.
    /// </summary>
    public static class Isolated
    {
        static readonly string[] Fresh = { "Game", "Stubs", "Host", "Tests", "Newtonsoft.Json" };

        sealed class Context : AssemblyLoadContext
        {
            public Context() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(Fresh, name.Name) < 0) return null;
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }

        /// <summary>Asserts that no message or coroutine of the game threw, showing what did.</summary>
        public static void NoErrors()
        {
            Assert.True(UnityEngine.EngineLoop.Exceptions.Count == 0, string.Join("\n\n", UnityEngine.EngineLoop.Exceptions));
        }

        /// <summary>
        /// In the default load: runs the calling test again inside a fresh load and returns true.
        /// Inside the fresh load: returns false, so the test body runs.
        /// </summary>
        public static bool Run(object test, [CallerMemberName] string method = null)
        {
            if (AssemblyLoadContext.GetLoadContext(typeof(Isolated).Assembly) != AssemblyLoadContext.Default) return false;
            string data = Path.Combine(Path.GetTempPath(), "stickman-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("STICKMAN_DATA", data);
            var context = new Context();
            try
            {
                var type = context.LoadFromAssemblyName(typeof(Isolated).Assembly.GetName()).GetType(test.GetType().FullName);
                type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
                Directory.Delete(data, true);
            }
            return true;
        }
    }
}
