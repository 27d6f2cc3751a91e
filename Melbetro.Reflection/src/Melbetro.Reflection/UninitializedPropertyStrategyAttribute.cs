/*
 * Marks an interface property so InterfaceImplementer implements it with a fresh
 * UninitializedPropertyStrategy as a plain field-backed property.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.Reflection
{
	[AttributeUsage(AttributeTargets.Property)]
	public class UninitializedPropertyStrategyAttribute : Attribute, ImplementationStrategyFactory
	{
		public ImplementationStrategy GetStrategy(InterfaceImplementer ii, MemberInfo member)
		{
			return new UninitializedPropertyStrategy();
		}
	}
}
