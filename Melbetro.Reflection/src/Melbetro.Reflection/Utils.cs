/*
 * Finds the types in an assembly that carry attribute T and yields each one paired with its single
 * attribute instance.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melbetro;

namespace Melbetro.Reflection
{
	public static class Utils
	{
		public static IEnumerable<Pair<Type, T>> GetTypesWithAttribute<T>(Assembly assembly, bool inherit)
			where T : class
		{
			// A null assembly means T's own assembly; results are produced lazily, so the
			// duplicate-attribute exception surfaces only while enumerating.
			foreach (Type curType in (assembly ?? typeof(T).Assembly).GetTypes())
			{
				T[] atts = (T[])curType.GetCustomAttributes(typeof(T), inherit);

				if (atts.Length == 0)
					continue;

				if (atts.Length > 1)
					throw new NotImplementedException("multiple attributes of type '{0}' on type '{1}'".F(typeof(T).Name, curType.Name));

				yield return Pair.New(curType, atts.Single());
			}
		}
	}
}
