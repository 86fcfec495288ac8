// Stand-in for the host's script engine in Produire.Core: the engine can't be had and no script is
// interpreted. It keeps what the program hands it and, when run, reports it on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Produire.TypeModel;

namespace Produire.TypeModel
{
    public class PluginManager
    {
        static bool baseLibraryLoaded;
        internal readonly List<KeyValuePair<string, Assembly>> Libraries = new List<KeyValuePair<string, Assembly>>();

        public static void LoadBaseLibrary()
        {
            baseLibraryLoaded = true;
        }

        /// <summary>Keeps each library with its file name, in the order given.</summary>
        public void LoadAsStandard(Assembly assembly, string fileName)
        {
            if (!baseLibraryLoaded) throw new InvalidOperationException("LoadBaseLibrary must run before " + fileName + " is loaded");
            Libraries.Add(new KeyValuePair<string, Assembly>(fileName, assembly));
        }

        /// <summary>
        /// The program looks its libraries up by names that carry the host maker's key token. These
        /// stand-ins can't carry that key, so each is entered also under its name and version with
        /// that token, beside the name it was loaded under.
        /// </summary>
        public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
        {
            var result = new Dictionary<string, Assembly>(list);
            foreach (Assembly assembly in list.Values)
            {
                if (assembly == null) continue;
                AssemblyName name = assembly.GetName();
                result[name.Name + ", Version=" + name.Version + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"] = assembly;
            }
            return result;
        }
    }
}

namespace Produire.Parser
{
    public class SourceUnit
    {
        internal string Name;
        internal readonly List<KeyValuePair<string, string>> Units = new List<KeyValuePair<string, string>>();

        /// <summary>Reads each named unit from the assembly's embedded resources.</summary>
        public static SourceUnit Load(Assembly assembly, string name, params string[] units)
        {
            var source = new SourceUnit { Name = name };
            foreach (string unit in units)
            {
                using (Stream stream = assembly.GetManifestResourceStream(unit))
                {
                    if (stream == null) throw new FileNotFoundException("script unit " + unit + " is not in " + assembly.GetName().Name, unit);
                    using (var reader = new StreamReader(stream))
                        source.Units.Add(new KeyValuePair<string, string>(unit, reader.ReadToEnd()));
                }
            }
            return source;
        }
    }

    public class ScriptEngine
    {
        static string messageNotifierName;
        bool dreamer, invokeControl;

        public string[] ApplicationArguments { get; set; }

        public static void SetMessageNotifierName(string name)
        {
            messageNotifierName = name;
        }

        public void SetDreamer()
        {
            dreamer = true;
        }

        public void SetInvokeControl()
        {
            invokeControl = true;
        }

        /// <summary>Reports the libraries, the units and the arguments instead of running the units.</summary>
        public void Run(SourceUnit source, PluginManager plugins)
        {
            Console.WriteLine("program " + source.Name + " (message notifier " + messageNotifierName + "; dreamer " + dreamer + "; invoke control " + invokeControl + ")");
            foreach (KeyValuePair<string, Assembly> library in plugins.Libraries)
                Console.WriteLine("library " + library.Key + ": " + library.Value.FullName);
            foreach (KeyValuePair<string, string> unit in source.Units)
                Console.WriteLine("unit " + unit.Key + ": " + unit.Value.Trim());
            Console.WriteLine("arguments: [" + string.Join("] [", ApplicationArguments) + "]");
        }
    }
}
