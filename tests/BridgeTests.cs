/*
 * Exercises the link to the Java side: how EventsProxy serializes, sends and dispatches messages,
 * and how listeners register under a handler id or a setting key. It also covers how Settings
 * parses each typed controller's value and how the bootstrap scene hands over to the next one.
 * Outgoing calls are caught by replacing AndroidJavaObject.JavaSide. Incoming ones enter through
 * EventsProxy.Receive or Scene.Setting after Scene.Load has built the test's objects.
 */
using System.Collections.Generic;
using PelsaLio.Common;
using PelsaLio.ULWP;
using PelsaLio.ULWP.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BridgeTests
{
    /// <summary>
    /// Replaces the Java-side hook with one that records "class.method:first argument". The
    /// returned list fills as messages cross.
    /// </summary>
    static List<string> JavaSide()
    {
        var received = new List<string>();
        AndroidJavaObject.JavaSide = (className, method, args) => received.Add($"{className}.{method}:{args[0]}");
        return received;
    }

    [Fact]
    public void SendHandsTheSerializedMessageToTheJavaClassStaticReceive()
    {
        var received = JavaSide();

        EventsProxy.GetSender("h").Send("m", new[] { "a&b", "c;d" });

        // The wire form is handler;message;type;data. Each array item is percent-encoded, so its
        // own & and ; (here %26 and %3B) can't be read as separators, and each item ends with &.
        Assert.Equal("com.pelsalio.unity.eventsproxy.EventsProxy.receive:h;m;STRINGS_ARRAY;a%26b&c%3Bd&", Assert.Single(received));
    }

    [Fact]
    public void ReceiveCallsGlobalListenersWithNoSenderAndHandlerListenersWithItsCachedSender()
    {
        Scene.Load(() => Scene.Add<EventsProxy>());
        var calls = new List<(string, EventsProxy.IEventsSender)>();
        EventsProxy.OnEventReceive += (message, sender) => calls.Add(("global " + message.GetData(), sender));
        EventsProxy.RegisterListener("h", (message, sender) => calls.Add(("h " + message.GetData(), sender)));

        Object.FindObjectOfType<EventsProxy>().Receive("h;m;STRING;x;y");
        Object.FindObjectOfType<EventsProxy>().Receive("other;m;STRING;z");

        // Data is everything after the third separator, so x;y arrives whole. Global listeners get
        // a null sender, and the handler listener gets the sender that GetSender returns for h.
        // The message for other reaches only the global listener.
        Assert.Equal(new[] { ("global x;y", (EventsProxy.IEventsSender)null), ("h x;y", EventsProxy.GetSender("h")), ("global z", null) }, calls);
    }

    [Fact]
    public void ListenersChainUnderOneIdAndUnregister()
    {
        Scene.Load(() => { Scene.Add<EventsProxy>(); Scene.Add<Settings>(); });
        var calls = new List<string>();
        EventsProxy.OnEventListener first = (message, sender) => calls.Add("first"), second = (message, sender) => calls.Add("second");
        EventsProxy.RegisterListener("h", first);
        EventsProxy.RegisterListener("h", second);
        var proxy = Object.FindObjectOfType<EventsProxy>();

        proxy.Receive("h;m;STRING;");
        EventsProxy.UnregisterListener("h", first);
        proxy.Receive("h;m;STRING;");
        // With its last listener gone, a handler id or a setting key is as if none had registered.
        EventsProxy.UnregisterListener("h", second);
        proxy.Receive("h;m;STRING;");
        EventsProxy.RegisterListener("h", first);
        EventsProxy.UnregisterListeners("h");
        proxy.Receive("h;m;STRING;");
        Settings.OnSettingChangeCallback setting = (key, value) => calls.Add(key);
        Settings.RegisterListener("k", setting);
        Settings.UnregisterListener("k", setting);
        Scene.Setting("k", "v");

        // Only three receives reach listeners: the first reaches both, and the second reaches
        // second alone after first is removed. The last two find none. The key k, emptied the same
        // way, adds nothing.
        Assert.Equal(new[] { "first", "second", "second" }, calls);
    }

    [Fact]
    public void EachDataTypeSurvivesSerializeAndDeserialize()
    {
        EventsProxyMessage RoundTrip(System.Action<EventsProxyMessage> setData)
        {
            var message = new EventsProxyMessage("h", "m");
            setData(message);
            var back = EventsProxyMessage.Deserialize(message.Serialize());
            Assert.Equal(("h", "m", message.GetDataType()), (back.GetHandlerId(), back.GetMessageId(), back.GetDataType()));
            return back;
        }

        Assert.Equal("a;b", RoundTrip(m => m.SetData("a;b")).GetData());
        Assert.Equal(new[] { "a&b", "c;d" }, RoundTrip(m => m.SetData(new[] { "a&b", "c;d" })).GetDataStrings());
        Assert.Equal(-7, RoundTrip(m => m.SetData(-7)).GetDataInt());
        Assert.Equal(1L << 40, RoundTrip(m => m.SetData(1L << 40)).GetDataLong());
        Assert.Equal(2.5f, RoundTrip(m => m.SetData(2.5f)).GetDataFloat());
        Assert.True(RoundTrip(m => m.SetData(true)).GetDataBool());
        var parameters = new Dictionary<string, string> { ["key"] = "a&b", ["value"] = "c;d" };
        // Parameters set either as a flat key, value list or as a dictionary come back as the same
        // dictionary, with the & and ; inside values intact.
        Assert.Equal(parameters, RoundTrip(m => m.SetDataParameters(new[] { "key", "a&b", "value", "c;d" })).GetDataParameters());
        Assert.Equal(parameters, RoundTrip(m => m.SetDataParameters(parameters)).GetDataParameters());
    }

    [Fact]
    public void SettingsAskForTheSettingsAtStart()
    {
        var received = JavaSide();
        Scene.Load(() => { Scene.Add<EventsProxy>(); Scene.Add<Settings>(); });

        Scene.Frames(1);

        // By the end of the first frame exactly one message has gone out: listSettings to the
        // ulwp.settings handler, with empty STRING data.
        Assert.Equal("com.pelsalio.unity.eventsproxy.EventsProxy.receive:ulwp.settings;listSettings;STRING;", Assert.Single(received));
    }

    [Fact]
    public void ASettingReachesEveryControllerUnderItsKeyAndTheEvent()
    {
        Text one = null, two = null, other = null;
        Scene.Load(() =>
        {
            Scene.Add<EventsProxy>();
            Scene.Add<Settings>();
            one = Scene.Add<Text>();
            two = Scene.Add<Text>();
            other = Scene.Add<Text>();
            Scene.Add<UITextSettingController>().Set("SettingKey", "Greeting").TextComponent = one;
            Scene.Add<UITextSettingController>().Set("SettingKey", "Greeting").TextComponent = two;
            Scene.Add<UITextSettingController>().Set("SettingKey", "Other").TextComponent = other;
        });
        var changes = new List<string>();
        Settings.OnSettingChange += (key, value) => changes.Add(key + "=" + value);

        Scene.Setting("Greeting", "Good+evening");

        // The value is form-decoded, so + becomes a space. Both controllers under Greeting get it,
        // while the one under Other keeps a null text. OnSettingChange fires once, with the
        // decoded value.
        Assert.Equal(("Good evening", "Good evening", null), (one.text, two.text, other.text));
        Assert.Equal(new[] { "Greeting=Good evening" }, changes);
    }

    /// <summary>
    /// Shared by all the recorder classes, so one list shows each controller's parsed value in the
    /// order the settings were sent.
    /// </summary>
    static readonly List<object> recorded = new List<object>();

    class BooleanRecorder : BooleanSettingController { public override void OnSettingChange(string key, bool value) => recorded.Add(value); }
    class IntegerRecorder : IntegerSettingController { public override void OnSettingChange(string key, int value) => recorded.Add(value); }
    class LongRecorder : LongSettingController { public override void OnSettingChange(string key, long value) => recorded.Add(value); }
    class FloatRecorder : FloatSettingController { public override void OnSettingChange(string key, float value) => recorded.Add(value); }
    class NormalizedRecorder : NormalizedFloatSettingController { public override void OnSettingChange(string key, float value) => recorded.Add(value); }
    class StringsRecorder : StringsSettingController { public override void OnSettingChange(string key, string[] value) => recorded.Add(value); }
    class ColorRecorder : ColorSettingController { public override void OnSettingChange(string key, Color32 color) => recorded.Add(color); }

    static void LoadRecorders() => Scene.Load(() =>
    {
        recorded.Clear();
        Scene.Add<EventsProxy>();
        Scene.Add<Settings>();
        Scene.Add<BooleanRecorder>().SettingKey = "bool";
        Scene.Add<IntegerRecorder>().SettingKey = "int";
        Scene.Add<LongRecorder>().SettingKey = "long";
        Scene.Add<FloatRecorder>().SettingKey = "float";
        Scene.Add<NormalizedRecorder>().SettingKey = "normalized";
        Scene.Add<StringsRecorder>().SettingKey = "strings";
        Scene.Add<ColorRecorder>().SettingKey = "color";
    });

    [Fact]
    public void EachTypedControllerParsesItsValue()
    {
        LoadRecorders();

        foreach (var (key, value) in new[] { ("bool", "true"), ("int", "-3"), ("long", "1099511627776"), ("float", "2.5"),
            ("normalized", "25"), ("strings", "a%26b%26"), ("color", "-13408615") })
            Scene.Setting(key, value);

        // Traced: normalized 25 becomes 25 / 100 = 0.25. Strings a%26b%26 decodes to a&b&, which
        // yields a and b with no trailing empty item. Color −13408615 is 0xFF336699 as a signed
        // 32-bit ARGB value: alpha FF, then r 33, g 66, b 99.
        Assert.Equal(new object[] { true, -3, 1L << 40, 2.5f, 0.25f, new[] { "a", "b" }, new Color32 { r = 0x33, g = 0x66, b = 0x99, a = 0xFF } }, recorded);
    }

    [Fact]
    public void AValueThatDoesNotParseIsLoggedAndSkipped()
    {
        LoadRecorders();

        var log = Scene.Log(() =>
        {
            foreach (var key in new[] { "bool", "int", "long", "float", "normalized", "color" })
                Scene.Setting(key, "many");
        });

        // Each of the six keys logs one FormatException, counted by splitting the log, and no
        // value is recorded.
        Assert.Equal(6, log.Split("FormatException").Length - 1);
        Assert.Empty(recorded);
    }

    [Fact]
    public void TheBootstrapSceneLoadsTheSceneAtNextSceneIndex()
    {
        EnginePlayer.Scenes.Clear();
        EnginePlayer.Scenes.Add(() => Scene.Add<MainULWPSceneLoader>("bootstrap").NextSceneIndex = 2);
        EnginePlayer.Scenes.Add(() => Scene.Add<Text>("scene 1"));
        EnginePlayer.Scenes.Add(() => Scene.Add<Text>("scene 2"));
        SceneManager.LoadSceneAsync(0);
        Scene.Frames(1);
        var loader = Object.FindObjectOfType<MainULWPSceneLoader>();

        Scene.Frames(1);

        Assert.True(loader == null);
        // The first frame loads index 0, whose loader names index 2. The next frame loads scene 2,
        // skipping scene 1, and the loader is gone, tested with == null as the engine does for
        // destroyed objects.
        Assert.Equal("scene 2", Object.FindObjectOfType<Text>().name);
    }
}
