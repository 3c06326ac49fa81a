using Newtonsoft.Json.Linq;
using PedVoiceGroupRuntime;
using Xunit;

// The tests share GAME_FILE_VERSION, the console and the files beside the DLLs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModTests;

internal static class Run
{
    /// <summary>Runs the action on the given game version and returns what the host stand-in printed.</summary>
    public static string Printed(string? gameVersion, Action action)
    {
        Environment.SetEnvironmentVariable("GAME_FILE_VERSION", gameVersion);
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a failing action does not leave later tests writing into
            // this writer.
            Console.SetOut(console);
        }

        return output.ToString();
    }
}

public class ScriptStartTests
{
    private static readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PedVoiceGroupRuntime.json");

    [Fact]
    public void StartCreatesTheConfigAndSetsTheAudioFlagUnlessTheFileTurnsItOff()
    {
        // Deleting the file first makes construction create it with the defaults expected below.
        File.Delete(ConfigPath);
        try
        {
            string printed = Run.Printed("1.0.3095.0", () => new MpAudioEnableOnly());
            Assert.Equal("Function.Call 0xB9EFD5C25018725A(\"LoadMPData\", 1)" + Environment.NewLine, printed);
            JObject expected = JObject.Parse("{'DataMethod':3,'DataType':'PedVoiceGroupRuntimeConfig','Version':1,'EnableLoadMpData':true}");
            Assert.True(JToken.DeepEquals(expected, JObject.Parse(File.ReadAllText(ConfigPath))));

            File.WriteAllText(ConfigPath, "{\"DataType\":\"PedVoiceGroupRuntimeConfig\",\"EnableLoadMpData\":false}");
            Assert.Empty(Run.Printed("1.0.3095.0", () => new MpAudioEnableOnly()));
            // The compact input has no space after the colon, so finding one shows the file was
            // written back.
            Assert.Contains("\"EnableLoadMpData\": false", File.ReadAllText(ConfigPath));
        }
        finally
        {
            File.Delete(ConfigPath);
        }
    }
}
