/*
 * Invokes methods and constructors through IL thunks built with DynamicMethod, so exceptions from
 * the target are not wrapped in TargetInvocationException as they are with MethodBase.Invoke. Each
 * thunk takes a receiver and an argument array and returns object, and is kept in methodThunkCache
 * by its MethodBase. The CreateInstance helpers pick a constructor from their generic argument
 * types and call it the same way.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro
{
	public static class Exts_Reflection
	{
		static readonly Dictionary<MethodBase, Func<object, object[], object>> methodThunkCache = new Dictionary<MethodBase, Func<object, object[], object>>();

		public static object Invoke_NoCatch(this MethodInfo method, object invokee, object[] args)
		{
			// The thunk is built only when the cache has no entry for this method; args must hold
			// one element per parameter, in parameter order.
			var thunk = methodThunkCache.GetOrAdd(method, m => MakeDelegateForMethod(method));
			return thunk(invokee, args);
		}

		public static object InvokeConstructor_NoCatch(this ConstructorInfo method, params object[] args)
		{
			var thunk = methodThunkCache.GetOrAdd(method, m => MakeDelegateForConstructor(method));
			return thunk(null, args);
		}

		static Func<object, object[], object> MakeDelegateForMethod(MethodInfo method)
		{
			Type[] paramTypes = { typeof(object), typeof(object[]) };

			// The final true skips visibility checks, so the thunk can call non-public members.
			var dm = new DynamicMethod("Invoke_NoCatch___Thunk___{0}___{1}".F(method.DeclaringType.Name, method.Name), typeof(object), paramTypes, true);
			ILGenerator gen = dm.GetILGenerator();

			if (!method.IsStatic)
			{
				gen.Emit(OpCodes.Ldarg_0);
				// a value type's method takes its receiver by reference: the boxed value itself
				gen.Emit(method.DeclaringType.IsValueType ? OpCodes.Unbox : OpCodes.Unbox_Any, method.DeclaringType);
			}

			ParameterInfo[] ps = method.GetParameters();
			for (int i = 0; i < ps.Length; i++)
			{
				gen.Emit(OpCodes.Ldarg_1);
				gen.Emit(OpCodes.Ldc_I4, i);
				gen.Emit(OpCodes.Ldelem_Ref);
				// Unbox.any unboxes value types and casts reference types; for (string s, int n),
				// args[0] is cast to string and args[1] is unboxed to int.
				gen.Emit(OpCodes.Unbox_Any, ps[i].ParameterType);
			}

			// Callvirt on reference types dispatches virtually and throws on a null receiver.
			if (method.IsStatic || method.DeclaringType.IsValueType)
				gen.Emit(OpCodes.Call, method);
			else
				gen.Emit(OpCodes.Callvirt, method);

			// Void methods yield null and value results are boxed, so every thunk returns an
			// object.
			if (method.ReturnType == typeof(void))
			{
				gen.Emit(OpCodes.Ldnull);
			}
			else if (method.ReturnType.IsValueType)
			{
				gen.Emit(OpCodes.Box, method.ReturnType);
			}

			gen.Emit(OpCodes.Ret);

			return (Func<object, object[], object>)dm.CreateDelegate(typeof(Func<object, object[], object>));
		}

		static Func<object, object[], object> MakeDelegateForConstructor(ConstructorInfo method)
		{
			// Struct constructors throw before any IL is emitted.
			if (method.DeclaringType.IsValueType) throw new NotImplementedException("nope.");

			Type[] paramTypes = { typeof(object), typeof(object[]) };

			var dm = new DynamicMethod("Invoke_NoCatch___Thunk___{0}___{1}".F(method.DeclaringType.Name, method.Name), typeof(object), paramTypes, true);
			ILGenerator gen = dm.GetILGenerator();

			ParameterInfo[] ps = method.GetParameters();
			for (int i = 0; i < ps.Length; i++)
			{
				gen.Emit(OpCodes.Ldarg_1);
				gen.Emit(OpCodes.Ldc_I4, i);
				gen.Emit(OpCodes.Ldelem_Ref);
				gen.Emit(OpCodes.Unbox_Any, ps[i].ParameterType);
			}

			gen.Emit(OpCodes.Newobj, method);
			gen.Emit(OpCodes.Castclass, typeof(object));
			gen.Emit(OpCodes.Ret);

			return (Func<object, object[], object>)dm.CreateDelegate(typeof(Func<object, object[], object>));
		}

		public static object CreateInstanceExactTypes(this Type type, Type[] parameterTypes, params object[] args)
		{
			ConstructorInfo ci = type.GetConstructor(parameterTypes);
			if (ci == null) throw new NotImplementedException("no matching constructor for type '{0}'".F(type));

			return ci.InvokeConstructor_NoCatch(args);
		}

		public static object CreateInstance<T1>(this Type type, T1 arg1)
		{
			// The static type T1, not the runtime type of arg1, selects the constructor.
			return type.CreateInstanceExactTypes(new[] { typeof(T1) }, arg1);
		}
		public static object CreateInstance<T1, T2>(this Type type, T1 arg1, T2 arg2)
		{
			return type.CreateInstanceExactTypes(new[] { typeof(T1), typeof(T2) }, arg1, arg2);
		}
		public static object CreateInstance<T1, T2, T3>(this Type type, T1 arg1, T2 arg2, T3 arg3)
		{
			return type.CreateInstanceExactTypes(new[] { typeof(T1), typeof(T2), typeof(T3) }, arg1, arg2, arg3);
		}
	}
}
