/*
 * Tests for InterfaceImplementer, which emits an interface implementation into a dynamic type, and
 * for the Invoke_NoCatch extension. NewType builds a fresh run-only assembly named with a GUID, so
 * every call gets its own TypeBuilder.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Melbetro.Reflection;
using Xunit;

namespace Melbetro.Tests
{
    public class ReflectionTests
    {
        public interface IWithMethod
        {
            int Value { get; set; }
            void Run();
        }

        static TypeBuilder NewType() =>
            AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ReflectionTests" + Guid.NewGuid().ToString("N")), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("m").DefineType("Impl", TypeAttributes.Public);

        [Fact]
        public void MembersWithoutAStrategyAreRefused()
        {
            var ii = new InterfaceImplementer(typeof(IWithMethod));
            // Only properties get a default strategy, so the Run method has none and the build
            // must throw an error naming it.
            ii.SetDefaultMemberImplementationStrategy(MemberTypes.Property, new UninitializedPropertyStrategy());
            var ex = Assert.Throws<NotImplementedException>(() => ii.Run(NewType()));
            Assert.Contains("'Run'", ex.Message);
            // Assigning a strategy to a member the interface lacks also throws.
            Assert.Throws<NotImplementedException>(() => ii.SetMemberImplementationStrategy("Missing", new UninitializedPropertyStrategy()));
        }

        [Fact]
        public void InvokeNoCatchCallsAValueTypesMethodOnTheBoxedValue()
        {
            // CompareTo runs on the boxed 5 with argument 3, so the result is 1.
            Assert.Equal(1, typeof(int).GetMethod("CompareTo", new[] { typeof(int) }).Invoke_NoCatch(5, new object[] { 3 }));
        }
    }
}
