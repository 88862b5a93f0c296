/*
 * Checks the JSON-backed settings classes. Config reads by key and index, gives zero or null for
 * anything absent, and saves to its shipped file. Setting loads a named file and saves under
 * Output, Warning uses the file that Config names, and a released Config reads defaults and
 * ignores writes. Tests that write files either restore the shipped one or use their own test
 * files.
 */
using System.IO;
using System.Net.Json;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static string PathOf(string strName)
    {
        return Path.Combine(Application.streamingAssetsPath, strName + ".json");
    }

    [Fact]
    public void ConfigReadsByKeyAndIndexAndSavesWhatWasSet()
    {
        World.Start();
        // Save rewrites the shipped config, so its text is kept here and restored in finally.
        string strShipped = File.ReadAllText(PathOf("config"));
        try
        {
            Config config = SingletonA<Config>.Instance;
            Assert.Equal(0, config.GetValueInt("type"));
            Assert.Equal(0.5556, config.GetValueDouble("screen", 4));
            Assert.Equal(600, config.GetValueInt("screen", 0));
            Assert.Equal("/tmp/ttyGame", config.GetValueString("serialport"));
            // Index 7 of screen and a key that isn't there both read as 0.
            Assert.Equal(0, config.GetValueDouble("screen", 7));
            Assert.Equal(0, config.GetValueInt("nosuchkey", 0));

            config.SetObjectValue("effectvolume", 35);
            config.SetObjectValue("serialport", "/dev/ttyS1");
            config.SetArrayValue("offset_1", 1, 12);
            // A string stored here is read back later as the double 0.25.
            config.SetArrayValue("op1", 0, "0.25");
            // Setting an index under an absent key adds nothing, as the Null check after the
            // restart shows.
            config.SetArrayValue("nosuchkey", 0, 5);
            config.Save();

            // A fresh start reloads config from disk, which shows that Save wrote the changes.
            World.Start();
            config = SingletonA<Config>.Instance;
            Assert.Equal(35, config.GetValueInt("effectvolume"));
            Assert.Equal("/dev/ttyS1", config.GetValueString("serialport"));
            Assert.Equal(12, config.GetValueInt("offset_1", 1));
            Assert.Equal(0.25, config.GetValueDouble("op1", 0));
            Assert.Null(MHJsonParser.Instance.GetJsonObject(config.m_json, "nosuchkey"));
        }
        finally
        {
            File.WriteAllText(PathOf("config"), strShipped);
        }
    }

    [Fact]
    public void SettingReadsEveryTypeAndSavesUnderOutput()
    {
        World.Start();
        string strSource = "{\"name\":\"range\",\"rounds\":3,\"rate\":0.5,\"on\":true,\"flags\":[true,\"False\",\"maybe\"],\"levels\":[2,0.75]}";
        File.WriteAllText(PathOf("test_setting"), strSource);
        Setting setting = SingletonA<Setting>.Instance;
        // Before Load nothing can be read, so ints come back 0.
        Assert.Equal(0, setting.GetValueInt("rounds"));

        setting.Load("test_setting");
        Assert.Equal(3, setting.GetValueInt("rounds"));
        Assert.Equal(0.5f, setting.GetValueFloat("rate"));
        Assert.True(setting.GetValueBool("on"));
        // true reads true; the string "False" and "maybe" read false; index 3, past the array's
        // end, also reads false.
        Assert.True(setting.GetValueBool("flags", 0));
        Assert.False(setting.GetValueBool("flags", 1));
        Assert.False(setting.GetValueBool("flags", 2));
        Assert.False(setting.GetValueBool("flags", 3));
        Assert.Equal(0.75f, setting.GetValueFloat("levels", 1));
        Assert.Equal(2, setting.GetValueInt("levels", 0));

        setting.SetObjectValue("rounds", 5);
        setting.SetObjectValue("on", false);
        setting.SetArrayValue("flags", 2, true);
        setting.SetArrayValue("levels", 1, 1.5f);
        setting.Save();

        // Save leaves the source file as it was and writes the changes to Output/test_setting.
        Assert.Equal(strSource, File.ReadAllText(PathOf("test_setting")));
        setting.Load("Output/test_setting");
        Assert.Equal(5, setting.GetValueInt("rounds"));
        Assert.False(setting.GetValueBool("on"));
        Assert.True(setting.GetValueBool("flags", 2));
        Assert.Equal(1.5, setting.GetValueDouble("levels", 1));
    }

    [Fact]
    public void WarningLoadsTheFileConfigNamesAndSavesBackToIt()
    {
        World.Start();
        File.WriteAllText(PathOf("test_warning"), "{\"limit\":7,\"levels\":[1,2]}");
        ((JsonObjectCollection)Config.Instance.m_json).Add(new JsonStringValue("warningtype", "test_warning"));
        string strConfig = File.ReadAllText(PathOf("config"));

        Warning warning = SingletonA<Warning>.Instance;
        Assert.Equal(7, warning.GetValueInt("limit"));
        warning.SetObjectValue("limit", 9);
        warning.SetArrayValue("levels", 1, 4);
        warning.Save();

        // Warning's Save leaves config alone and writes only its own file, as compact JSON.
        Assert.Equal(strConfig, File.ReadAllText(PathOf("config")));
        Assert.Equal("{\"limit\":9,\"levels\":[1,4]}", File.ReadAllText(PathOf("test_warning")));
    }

    [Fact]
    public void AReleasedConfigReadsDefaultsAndTakesNoWrites()
    {
        World.Start();
        Config config = SingletonA<Config>.Instance;
        config.Release();
        config.SetObjectValue("type", 1);
        config.SetArrayValue("screen", 0, 5);
        // None of the writes above took effect: ints read 0, bools false, strings null and doubles
        // 0.
        Assert.Equal(0, config.GetValueInt("type"));
        Assert.False(config.GetValueBool("type"));
        Assert.Null(config.GetValueString("serialport"));
        Assert.Equal(0, config.GetValueDouble("screen", 0));

        Warning warning = SingletonA<Warning>.Instance;
        // With Config released, Warning loads no file and reads 0.
        Assert.Null(warning.m_json);
        Assert.Equal(0, warning.GetValueInt("limit", 0));
    }
}
