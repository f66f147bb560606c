using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as the start does, on a fresh data folder, with the static state of the
    /// game and its plug-ins as it was before the first test.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        static readonly Dictionary<FieldInfo, object> initial = Snapshot();

        protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> Printed = new List<string>();

        protected GameTest() => Start();

        /// <summary>Starts (or starts again) on the same data folder, as a new run of the program would.</summary>
        protected void Start()
        {
            foreach (var pair in initial) pair.Key.SetValue(null, pair.Value);
            Engine.Output = null;
            Host.Print = Printed.Add;
            Host.Start(Data);
        }

        static Dictionary<FieldInfo, object> Snapshot()
        {
            var values = new Dictionary<FieldInfo, object>();
            foreach (var type in new[] { typeof(Common), typeof(Engine) }.SelectMany(t => t.Assembly.GetTypes()))
            {
                if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) values[f] = f.GetValue(null);
                }
            }
            return values;
        }

        protected void Do(params string[] commands)
        {
            foreach (var command in commands) Host.Execute(command);
        }

        protected static GameObject At(string path) => Engine.FindPath(path);

        protected static T Get<T>(string path) => At(path).GetComponent<T>();

        protected static string Text(string path) => Get<UILabel>(path).text;

        protected static bool Shown(string path) => At(path) != null && At(path).activeInHierarchy;

        protected static IEnumerable<string> Log => Engine.Lines;

        public void Dispose()
        {
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }
    }
}
