using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIREREN.Tests
{
    /// <summary>What a new start of the program resets, for tests that run many programs in one process.</summary>
    internal static class ProgramRun
    {
        /// <summary>
        /// A new run: the saves in data (a new empty folder, listed in folders for removal, unless one is given), read by
        /// a new SaveManager, and the main menu on its first page.
        /// </summary>
        public static string New(List<string> folders, string data = null)
        {
            // Only the path is made here; the folder is never created, so whoever deletes the
            // listed folders must check that each one exists.
            if (data == null) folders.Add(data = Path.Combine(Path.GetTempPath(), "prireren-" + Guid.NewGuid().ToString("N")));
            // Set before ForgetSaves, so the SaveManager built on the next Instance access is the
            // one that sees this folder.
            Environment.SetEnvironmentVariable("PRIREREN_DATA", data);
            ForgetSaves();
            ForgetMenu();
            return data;
        }

        /// <summary>A new SaveManager, which reads the saves again.</summary>
        public static void ForgetSaves()
        {
            // GetField returns null if the field is renamed, so this then throws
            // NullReferenceException rather than silently keeping the old saves.
            typeof(SaveManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>The main menu on its first page, as a new program has it (MenuIntroGameManager keeps its submenu in a static).</summary>
        public static void ForgetMenu()
        {
            typeof(MenuIntroGameManager).GetField("_selectedMenu", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        }

        /// <summary>
        /// Under dotnet test this process is named "dotnet", as the CLI that started it: LogoFader would take that for
        /// another instance of the game and quit. The game's player has a name of its own: give this process one too.
        /// </summary>
        public static void NameThisProcess(string name)
        {
            // The main thread's id equals the process id, so this names the main thread. Off Linux
            // the file is absent and nothing changes.
            string comm = "/proc/self/task/" + Environment.ProcessId + "/comm";
            // The kernel keeps at most 15 bytes: "puzzle" plus a five-digit id is 11.
            if (File.Exists(comm)) File.WriteAllText(comm, name + Environment.ProcessId);
        }
    }
}
