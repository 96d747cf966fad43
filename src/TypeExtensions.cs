/*
 * Builds fast constructor calls for a type. CreateInstance hands a single argument on to
 * FactoryCache. CreateConstructorDelegate emits a small dynamic method that loads each argument
 * and calls the matching public constructor, and returns it wrapped in the given delegate type.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

internal static class TypeExtensions
{
	public static object CreateInstance<TArg>(this Type type, TArg argument)
	{
		return FactoryCache<TArg>.CreateInstance(type, argument);
	}

	public static Delegate CreateConstructorDelegate(this Type type, Type delegateType)
	{
		if (type == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(-1747115242));
		}
		if (delegateType == null)
		{
			throw new ArgumentNullException(StringDecoder.Decode(-1747115253));
		}
		Type[] genericArguments = delegateType.GetGenericArguments();
		// The delegate's generic arguments are read Func-style: all but the last are constructor
		// parameters. Func<int,string,Foo> looks for Foo(int,string), while Func<Foo> or a
		// non-generic delegate asks for a parameterless constructor.
		Type[] parameterTypes = (genericArguments.Length > 1)
			? genericArguments.Take(genericArguments.Length - 1).ToArray()
			: Type.EmptyTypes;
		ConstructorInfo constructor = type.GetConstructor(parameterTypes);
		if (constructor == null)
		{
			string reason = (parameterTypes.Length == 0)
				? StringDecoder.Decode(-1747115213)
				: StringDecoder.Decode(-1747115139);
			throw new InvalidProgramException(StringDecoder.Decode(-1747115204) + type.Name + reason);
		}
		// The dynamic method is attached to type, returns it, and takes the same parameter types
		// as the chosen constructor, so the delegate's signature must match them.
		DynamicMethod factory = new DynamicMethod(StringDecoder.Decode(-1747115891) + type.Name, type, parameterTypes, type);
		ILGenerator generator = factory.GetILGenerator();
		for (int index = 0; index < parameterTypes.Length; index++)
		{
			// Arguments are pushed in declaration order so that Newobj receives them in the
			// constructor's parameter order.
			generator.Emit(OpCodes.Ldarg, (short)index);
		}
		generator.Emit(OpCodes.Newobj, constructor);
		generator.Emit(OpCodes.Ret);
		return factory.CreateDelegate(delegateType);
	}
}
