/*
 * Supplies a member's strategy; InterfaceImplementer reads it from member attributes.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.Reflection
{
	public interface ImplementationStrategyFactory
	{
		ImplementationStrategy GetStrategy(InterfaceImplementer ii, MemberInfo member);
	}
}
