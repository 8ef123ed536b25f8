namespace PRIREREN {
	using System;
	using System.Reflection;

	// Game log: silent until SetLog<T>() names the class whose static Log(object) prints the messages
	// (the game uses UnityEngine.Debug)
	public static class Logger {

		private static MethodInfo _output;

		public static void SetLog<T>() {
			// Looks up a public static Log taking exactly one object. If T has none, _output stays
			// null and Log prints nothing.
			_output = typeof(T).GetMethod("Log", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(object) }, null);
		}

		public static void Log(string message) {
			if (_output != null) {
				_output.Invoke(null, new object[] { message });
			}
		}
	}
}
