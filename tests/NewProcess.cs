using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// A start of the game is a new process, with the game's static state as new; the tests run in one
/// process. So each start runs in a load context of its own: the game, the stand-ins, the start and the
/// tests are loaded anew into it, and the named test step runs there (xunit and the runtime are shared).
/// </summary>
public static class NewProcess
{
    class Context : AssemblyLoadContext
    {
        static readonly string[] Own = { "Game", "Stubs", "Host", "Tests", "Newtonsoft.Json" };
        readonly string m_Dir;

        public Context(string dir) : base(true) { m_Dir = dir; }

        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(m_Dir, name.Name + ".dll")) : null;
        }
    }

    /// <summary>Runs the static method of that name of the given test class in a new process.</summary>
    public static void Run(Type testClass, string method)
    {
        Context context = new Context(Path.GetDirectoryName(typeof(NewProcess).Assembly.Location));
        try
        {
            Type type = context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(testClass.FullName);
            type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }
}
