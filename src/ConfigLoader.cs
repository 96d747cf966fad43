using System.IO;
using SharpConfig;

internal static class ConfigLoader
{
	private static readonly dm keyState;

	static ConfigLoader()
	{
		ConfigLoader.InitializeKey(ref ConfigLoader.keyState);
	}

	public static Configuration LoadConfiguration(string path)
	{
		string text = File.ReadAllText(path);
		ConfigLoader.TryProtect(ConfigLoader.keyState.avm(), text, out text);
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
		DynamicDispatcher dispatcher = ModuleHost.cqu();
		Stream stream = ModuleHost.cqs();
		try
		{
			return (bool)dispatcher.bbv(stream, string.Empty, array);
		}
		finally
		{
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
		DynamicDispatcher dispatcher = ModuleHost.cqu();
		Stream stream = ModuleHost.cqs();
		try
		{
			return (bool)dispatcher.bbv(stream, string.Empty, array);
		}
		finally
		{
			output = (string)array[2];
		}
	}

	private static void InitializeKey(ref dm state)
	{
		object[] array = new object[]
		{
			state
		};
		DynamicDispatcher dispatcher = ModuleHost.cqu();
		Stream stream = ModuleHost.cqs();
		try
		{
			dispatcher.bcm(stream, "'Y:ib^V7C>", array);
		}
		finally
		{
			state = (dm)array[0];
		}
	}
}
