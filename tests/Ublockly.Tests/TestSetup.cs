/*
 * A module initializer runs before any test and points UBLOCKLY_DATA at a new temporary directory,
 * so saved preferences start empty on each run.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// 引擎替身的状态是全局的: 测试一个接一个跑
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ublockly.Tests
{
    static class TestSetup
    {
        /// <summary>存档 (PlayerPrefs) 放进一个新的临时目录.</summary>
        [ModuleInitializer]
        internal static void Init()
        {
            // The N format gives 32 hex digits without hyphens, so each run gets a distinct
            // directory name.
            var dir = Path.Combine(Path.GetTempPath(), "ublockly-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UBLOCKLY_DATA", dir);
        }
    }
}
