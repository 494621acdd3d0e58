using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as start/ starts it, with the game server stand-in in the same process
/// answering from the reply lines the test gives. The game's singletons are static, so each run
/// first puts the game's static fields back as they were before the first run.
/// </summary>
public sealed class GameRun : IDisposable
{
    private static Dictionary<FieldInfo, object> s_statics;

    public readonly StandInServer Server;

    public GameRun(string replies, params int[] ports)
    {
        RestoreStatics();
        EngineLoop.Reset();
        ReplyBook book = new ReplyBook();
        book.AddText(replies);
        Server = new StandInServer(book, null);
        foreach (int port in ports.Length > 0 ? ports : new[] { 9301, 9302 })
        {
            Server.Listen(port);
        }
        GameStart.CreateScene();
    }

    private static void RestoreStatics()
    {
        Type[] types = typeof(GameStart).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
        if (s_statics == null)
        {
            s_statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        s_statics[field] = field.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in s_statics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }

    /// <summary>The lines of the stand-in's reply files, without their pushes.</summary>
    public static string Replies(params string[] files)
    {
        return string.Join("\n", files.SelectMany(f => File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "replies", f)))
            .Where(l => !l.StartsWith(">")));
    }

    /// <summary>
    /// login.txt and enter.txt with the coach's exp in get_user changed (role_exp.txt gives the level),
    /// then the job's own reply files.
    /// </summary>
    public static string WithExp(int exp, params string[] files)
    {
        const string coach = "/zqtx/role/get_user msg={\"Coach\",40001,";
        string replies = Replies("login.txt", "enter.txt");
        Assert.Contains(coach + "120,", replies);
        return replies.Replace(coach + "120,", coach + exp + ",") + "\n" + Replies(files);
    }

    /// <summary>Runs until the login screen is ready: LoginPanel.Start hides the server list once it has filled it.</summary>
    public void AtLogin()
    {
        Assert.True(RunUntil(() => Shown("StartButton") && !Shown("SrvListPanel")), "the login screen did not open");
    }

    /// <summary>Logs in as coach1 and runs until the main screen has built its scroll buttons.</summary>
    public void LogInToMain()
    {
        AtLogin();
        Do("type AccountInput coach1");
        Do("click StartButton");
        Assert.True(RunUntil(() => Shown("ScorllItemButton(Clone)11/UpButton") && Label("LabelRoleName") == "Coach"), "the main screen did not open");
    }

    /// <summary>Runs frames until the condition holds; false when it does not within the time.</summary>
    public bool RunUntil(Func<bool> condition, float seconds = 20)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            EngineLoop.RunFrame();
            if (condition())
            {
                return true;
            }
            EngineLoop.AdvanceClock(0.02f);
            Thread.Sleep(2);
        }
        return false;
    }

    public void Frames(int count)
    {
        RunUntil(() => --count <= 0);
    }

    public string Do(string line)
    {
        return EngineLoop.Command(line);
    }

    /// <summary>The active scene object of that name, or null.</summary>
    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static bool Shown(string name)
    {
        return Find(name) != null;
    }

    /// <summary>The text the label of that name shows.</summary>
    public static string Label(string name)
    {
        GameObject obj = Find(name);
        UILabel label = obj == null ? null : obj.GetComponent<UILabel>();
        return label == null ? null : label.text;
    }

    public List<Request> Requests(string path)
    {
        return Server.Received.Where(r => r.Path == path).ToList();
    }

    public void Dispose()
    {
        ConnectManager.manager().closeAllConnects();
        Server.Dispose();
        EngineLoop.Reset();
    }
}
