using System;
using System.Reflection.Emit;
// TEMPORARY (hidden-object helper): GameTest.ResetGameStatics leaves statics with initializers null.
static class ZzStaticsFix {
	public static void Rerun() {
		foreach (Type t in typeof(StateManager).Assembly.GetTypes()) {
			if (t.IsGenericTypeDefinition || t.TypeInitializer == null) continue;
			DynamicMethod dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			dm.Invoke(null, null);
		}
	}
}
