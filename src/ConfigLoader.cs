/*
 * Loads a SharpConfig configuration from a file after passing its text through a keyed transform.
 * The key state is set up once by the static constructor. Each transform puts its arguments into
 * an object array, hands them to a dispatcher, and reads the result back from the array's last
 * slot.
 */
using System.IO;
using SharpConfig;

internal static class ConfigLoader
{
	private static readonly KeyState keyState;

	static ConfigLoader()
	{
		ConfigLoader.InitializeKey(ref ConfigLoader.keyState);
	}

	public static Configuration LoadConfiguration(string path)
	{
		string text = File.ReadAllText(path);
		// The boolean result is ignored; whatever text holds after the call is what LoadFromString
		// parses.
		ConfigLoader.TryProtect(ConfigLoader.keyState.GetKey(), text, out text);
		return Configuration.LoadFromString(text);
	}

	public static bool TryUnprotect(string key, string input, out string output)
	{
		object[] array = new object[]
		{
			key,
			input,
			null
		};
		DynamicDispatcher dispatcher = ModuleHost.GetDispatcher();
		Stream stream = ModuleHost.GetCodeStream();
		try
		{
			return (bool)dispatcher.Invoke(stream, string.Empty, array);
		}
		finally
		{
			// Copying the result in finally assigns output from the third slot even when Invoke
			// throws, before the exception propagates.
			output = (string)array[2];
		}
	}

	public static bool TryProtect(string key, string input, out string output)
	{
		object[] array = new object[]
		{
			key,
			input,
			null
		};
		DynamicDispatcher dispatcher = ModuleHost.GetDispatcher();
		Stream stream = ModuleHost.GetCodeStream();
		try
		{
			return (bool)dispatcher.Invoke(stream, string.Empty, array);
		}
		finally
		{
			// Same array-slot convention as TryUnprotect: key, input, then the output read back
			// from slot 2.
			output = (string)array[2];
		}
	}

	private static void InitializeKey(ref KeyState state)
	{
		object[] array = new object[]
		{
			state
		};
		DynamicDispatcher dispatcher = ModuleHost.GetDispatcher();
		Stream stream = ModuleHost.GetCodeStream();
		try
		{
			dispatcher.Invoke(stream, "'Y:ib^V7C>", array);
		}
		finally
		{
			// The state goes in through slot 0 and is copied back after the call, so changes made
			// by the dispatcher reach the static field.
			state = (KeyState)array[0];
		}
	}
}
