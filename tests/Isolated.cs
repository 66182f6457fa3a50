using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// Runs a test body in a fresh load of the game, the stand-ins and the host, so that every
    /// test starts from new static state, as a new launch of the app does.
    /// </summary>
    public static class Isolated
    {
        class Launch : AssemblyLoadContext
        {
            public Launch() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) && !name.Name.StartsWith("xunit") ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>
        /// body must not capture variables; it runs inside the new load.
        /// </summary>
        public static void Run(Action body)
        {
            var launch = new Launch();
            try
            {
                var method = body.Method;
                var type = launch.LoadFromAssemblyPath(method.DeclaringType.Assembly.Location)
                    .GetType(method.DeclaringType.FullName);
                var target = method.IsStatic ? null : type.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null);
                type.GetMethod(method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                launch.Unload();
            }
        }
    }
}
