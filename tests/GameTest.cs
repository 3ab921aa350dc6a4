using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine, fresh statics of the game's scripts (as at a new start of the app)
/// and fresh data folders for every test.
/// </summary>
public abstract partial class GameTest : IDisposable {
	protected readonly string m_root;

	protected GameTest() {
		Engine.Reset();
		ResetGameStatics();
		m_root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Application.HostSetPaths(Path.Combine(m_root, "data"), Path.Combine(m_root, "persistent"));
	}

	public virtual void Dispose() {
		Engine.Reset();
		try { Directory.Delete(m_root, true); } catch (IOException) { }
	}

	/// <summary>A new start of the app on the same data folders.</summary>
	protected void Restart() {
		Engine.Reset();
		ResetGameStatics();
		Application.HostSetPaths(Path.Combine(m_root, "data"), Path.Combine(m_root, "persistent"));
	}

	/// <summary>Runs the static constructors of the game's classes again, as a new run of the app would.</summary>
	static void ResetGameStatics() {
		foreach (Type t in typeof(StateManager).Assembly.GetTypes()) {
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsLiteral || f.IsInitOnly) continue;
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer == null) continue;
			DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((System.Action)rerun.CreateDelegate(typeof(System.Action)))();
		}
	}

	/// <summary>A new object with the components, as a scene would hold it.</summary>
	protected static GameObject Make(string name, params Type[] components) {
		return new GameObject(name, components);
	}

	protected static void AssertNoErrors() {
		Assert.Empty(Engine.Exceptions);
	}
}
