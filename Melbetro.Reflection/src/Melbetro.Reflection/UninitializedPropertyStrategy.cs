/*
 * Implements an interface property as an auto-property over a private backing field, named after
 * the property with a _backing suffix. The field holds its type's default until the setter stores
 * a value.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.Reflection
{
	public class UninitializedPropertyStrategy : ImplementationStrategy
	{
		public void Run(InterfaceImplementer ii, TypeBuilder type, MemberInfo member)
		{
			PropertyInfo pi = (PropertyInfo)member;

			FieldBuilder fb = type.DefineField(pi.Name + "_backing", pi.PropertyType, FieldAttributes.Private);
			PropertyBuilder pb = type.DefineProperty(pi.Name, PropertyAttributes.None, pi.PropertyType, null);

			if (pi.CanRead)
			{
				// The accessor must be virtual so DefineMethodOverride can bind it to the
				// interface getter; a getter-only property never writes the field here.
				MethodBuilder getMethod = type.DefineMethod("get_" + pi.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName, pi.PropertyType, new Type[0]);

				ILGenerator getGen = getMethod.GetILGenerator();
				getGen.Emit(OpCodes.Ldarg_0);
				getGen.Emit(OpCodes.Ldfld, fb);
				getGen.Emit(OpCodes.Ret);

				pb.SetGetMethod(getMethod);
				type.DefineMethodOverride(getMethod, pi.GetGetMethod());
			}
			if (pi.CanWrite)
			{
				MethodBuilder setMethod = type.DefineMethod("set_" + pi.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName, typeof(void), new Type[] { pi.PropertyType });

				ILGenerator setGen = setMethod.GetILGenerator();
				setGen.Emit(OpCodes.Ldarg_0);
				setGen.Emit(OpCodes.Ldarg_1);
				// Ldarg_0 is the instance and Ldarg_1 the incoming value.
				setGen.Emit(OpCodes.Stfld, fb);
				setGen.Emit(OpCodes.Ret);

				pb.SetSetMethod(setMethod);
				type.DefineMethodOverride(setMethod, pi.GetSetMethod());
			}

		}
	}
}
