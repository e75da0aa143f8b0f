// Test helper: one server stand-in for the whole run; each test is a fresh launch of the app on a fresh world
// and a fresh device folder.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static readonly GameServerHost Server;
	// The game's static fields as a launch finds them (collections by their contents).
	static readonly List<KeyValuePair<FieldInfo, object>> Statics = new List<KeyValuePair<FieldInfo, object>>();

	static Play()
	{
		Server = GameServerHost.Start(0);
		Environment.SetEnvironmentVariable("NO_PROXY", null);
		Environment.SetEnvironmentVariable("HTTP_PROXY", Server.Url);
		foreach (Type t in typeof(ServerData).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) Statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
	}

	// A collection is kept by its items (its instance may be readonly); anything else by its value.
	sealed class Items { public MethodInfo Clear, Add; public List<object> List; }

	static object Copy(object v)
	{
		if (v == null || v is Array || v is string || v.GetType().IsValueType || !(v is IEnumerable)) return v;
		Type t = v.GetType(), c = t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
		MethodInfo clear = c != null ? c.GetMethod("Clear") : t.GetMethod("Clear", Type.EmptyTypes);
		MethodInfo add = c != null ? c.GetMethod("Add") : t.GetMethod("Enqueue");	// a queue has no Add
		return add == null || clear == null ? v : new Items { Clear = clear, Add = add, List = ((IEnumerable)v).Cast<object>().ToList() };
	}

	// Static state outlives scenes as in Unity; a new launch starts from the first values again.
	static void RestoreStatics()
	{
		foreach (var s in Statics)
		{
			object now = s.Key.GetValue(null);
			if (s.Value is Items items && now != null)
			{
				items.Clear.Invoke(now, null);
				foreach (object o in items.List) items.Add.Invoke(now, new[] { o });
			}
			else if (!s.Key.IsInitOnly && !(s.Value is Items)) s.Key.SetValue(null, s.Value);
		}
	}

	public static World World { get { return Server.World; } }

	// What the player prints of a command it could not carry out (a touch that found nothing, a path that names no
	// object) fails the test: a test taps only what a user could.
	sealed class Strict : StringWriter
	{
		readonly TextWriter to;
		public Strict(TextWriter to) { this.to = to; }
		public override void WriteLine(string s)
		{
			if (s != null && s.StartsWith("[Player]") && Lenient == 0) throw new Xunit.Sdk.XunitException(s);
			to.WriteLine(s);
		}
		public override void Write(char c) { to.Write(c); }
	}
	/// <summary>Above 0, a command that the player refuses is only printed (a test of the refusal itself).</summary>
	public static int Lenient;

	/// <summary>Starts the game at a scene of the scene table on a fresh world; before runs ahead of the scene.</summary>
	public static Player.Game Start(string scene, Action before = null)
	{
		UnityEngine.PlayerLoop.Reset();
		Server.Reset();
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		object[] sceneParams = MyApplication.SceneParams;	// a test may set them for the first scene
		RestoreStatics();
		MyApplication.SceneParams = sceneParams;
		if (before != null) before();
		if (!(Console.Out is Strict)) Console.SetOut(new Strict(Console.Out));
		Lenient = 0;
		var game = new Player.Game();
		game.Start(scene);
		return game;
	}
}
