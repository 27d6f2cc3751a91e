/*
 * Emits an implementation of an interface, and of every interface it inherits, onto a TypeBuilder
 * by handing each member to a strategy. The constructor gathers public instance members, folds
 * property accessor methods into their properties, and takes any strategy declared by an
 * attribute. Callers may then set per-name or per-member-kind strategies before calling Run. Run
 * uses each member's own strategy, falls back to the default for its MemberTypes, throws when
 * neither exists, and finally declares every collected interface on the type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.Reflection
{
	public class InterfaceImplementer
	{
		const BindingFlags			bindingFlags				= BindingFlags.Public | BindingFlags.Instance;

		readonly Type										primaryInterface;
		readonly HashSet<Type>								interfaceTypes;

		readonly HashSet<MemberInfo>						members						= new HashSet<MemberInfo>();
		readonly Dictionary<MemberTypes, ImplementationStrategy> defaultImplementationStrategies = new Dictionary<MemberTypes, ImplementationStrategy>();
		readonly Dictionary<MemberInfo, ImplementationStrategy> implementationStrategies = new Dictionary<MemberInfo, ImplementationStrategy>();
		/// <summary>
		/// Holds a list per name because overloads share one name.
		/// </summary>
		readonly Dictionary<string, List<MemberInfo>>		memberNames					= new Dictionary<string, List<MemberInfo>>();

		public InterfaceImplementer(Type interfaceType)
		{
			primaryInterface = interfaceType;
			interfaceTypes = GetInterfacesToImplement(interfaceType);

			foreach (var curInterfaceType in interfaceTypes)
				foreach (var curMember in curInterfaceType.GetMembers(bindingFlags))
					members.Add(curMember);

			// Removing the get_ and set_ methods leaves each property as a single member, so its
			// strategy emits both accessors.
			foreach (var curInterfaceType in interfaceTypes)
				foreach (var curProperty in curInterfaceType.GetProperties(bindingFlags))
					foreach (var curAccessor in curProperty.GetAccessors())
						members.Remove(curAccessor);

			foreach (var curMember in members)
			{
				memberNames.GetOrAddNew(curMember.Name).Add(curMember);
				// A null entry means no attribute was found; Run then falls back to the defaults.
				implementationStrategies.Add(curMember, GetStrategyFromAttributes(curMember));
			}
		}

		protected virtual HashSet<Type> GetInterfacesToImplement(Type rootType)
		{
			if (!rootType.IsInterface)
				throw new NotImplementedException();

			var queue = new Queue<Type>();
			queue.Enqueue(rootType);

			var ret = new HashSet<Type>();

			while (queue.Count != 0)
			{
				Type t = queue.Dequeue();

				// Add returns false for an interface already seen, so one reached through several
				// paths is expanded only once.
				if (ret.Add(t))
					foreach (var curInterface in t.GetInterfaces())
						queue.Enqueue(curInterface);
			}

			return ret;
		}

		ImplementationStrategy GetStrategyFromAttributes(MemberInfo member)
		{
			// Any attribute implementing ImplementationStrategyFactory counts, inherited ones
			// included; more than one throws.
			var atts = (ImplementationStrategyFactory[])member.GetCustomAttributes(typeof(ImplementationStrategyFactory), true);
			if (atts.Length == 0)
				return null;

			if (atts.Length > 1)
				throw new NotImplementedException();

			return atts[0].GetStrategy(this, member);
		}

		public void SetDefaultMemberImplementationStrategy(MemberTypes memberType, ImplementationStrategy implementationStrategy)
		{
			defaultImplementationStrategies[memberType] = implementationStrategy;
		}

		public void SetMemberImplementationStrategy(string memberName, ImplementationStrategy implementationStrategy)
		{
			if (!memberNames.ContainsKey(memberName))
				throw new NotImplementedException("interface '{0}' does not contain a member named '{1}'".F(primaryInterface.Name, memberName));

			// Every overload with this name gets the strategy, replacing any attribute-derived
			// one.
			foreach (var curMember in memberNames[memberName])
				implementationStrategies[curMember] = implementationStrategy;
		}

		public void Run(TypeBuilder type)
		{
			foreach (var curMember in members)
			{
				var strat = implementationStrategies[curMember];

				if (strat == null)
					defaultImplementationStrategies.TryGetValue(curMember.MemberType, out strat);

				if (strat == null)
					throw new NotImplementedException("no implementation-strategy for member '{0}' of interface '{1}'".F(curMember.Name, primaryInterface.Name));

				strat.Run(this, type, curMember);
			}

			foreach (Type curInterface in interfaceTypes)
				type.AddInterfaceImplementation(curInterface);
		}
	}
}
