using System;
using System.IO;
using System.Reflection;

namespace ConsoleLauncher
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Argument zero is the name this process was started with, so the target is the
            // same-named file with its extension changed to .exe, in this launcher's folder.
            string targetPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.ChangeExtension(Path.GetFileName(Environment.GetCommandLineArgs()[0]), "exe"));
            if (File.Exists(targetPath))
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(targetPath);
                Assembly assembly = AppDomain.CurrentDomain.Load(assemblyName);
                if (assembly.EntryPoint == null)
                {
                    Console.Write(string.Format("The assembly \"{0}\" has no entry point.", assemblyName.FullName));
                    // Distinct codes: 100 means the file is missing, 101 means it has no entry
                    // point.
                    Environment.ExitCode = 101;
                }
                else
                {
                    // An entry point that takes arguments gets one empty string array, so the
                    // target's Main never sees this launcher's arguments; the code it returns, if
                    // any, is this process's exit code.
                    object exitCode = assembly.EntryPoint.Invoke(null, assembly.EntryPoint.GetParameters().Length == 0 ? null : new object[] { new string[0] });
                    if (exitCode is int)
                        Environment.ExitCode = (int)exitCode;
                }
            }
            else
            {
                Console.Write(string.Format("The file \"{0}\" does not exist.", targetPath));
                Environment.ExitCode = 100;
            }
        }
    }
}
