/*
 * Generates the implementation of one interface member onto a TypeBuilder.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.Reflection
{
	public interface ImplementationStrategy
	{
		void Run(InterfaceImplementer ii, TypeBuilder type, MemberInfo member);
	}
}
