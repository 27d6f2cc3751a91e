/*
 * Maps Ruby marshal data onto typed .NET objects by pairing a Ruby class name with a requested CLR
 * type and looking up a creator function for that pair. At construction the map registers creators
 * for the primitive Ruby classes, for every type marked with RubyClassBindAttribute, and for array
 * and integer-keyed hash binders over each such type. For marked interfaces, an implementation
 * type is emitted at run time. Its read-only properties become getters that walk a slash-separated
 * path through the Data and hand the result back to the map's Get. Results are cached per Data
 * instance, so repeated lookups return the same mutable object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Melbetro.RpgMaker
{
    public class RubyObjectBindingMap
    {
        protected readonly AssemblyBuilder assemblyBuilder;
        protected readonly ModuleBuilder moduleBuilder;
        protected readonly Dictionary<Data, object> objects = new Dictionary<Data, object>();

        /// <summary>
        /// Keyed by Ruby class name plus requested CLR type; a pair with no entry makes GetInner
        /// throw KeyNotFoundException from the indexer.
        /// </summary>
        protected readonly Dictionary<Pair<string, Type>, Func<Data, object>> creators =
            new Dictionary<Pair<string, Type>, Func<Data, object>>();

        public RubyObjectBindingMap()
        {
            assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("CommandImpls"),
                AssemblyBuilderAccess.Run);
            moduleBuilder = assemblyBuilder.DefineDynamicModule("CommandImpls");
            AddCreatorFuncForPrimitive<bool>("FalseClass", x => false);
            AddCreatorFuncForPrimitive<bool>("TrueClass", x => true);
            AddCreatorFuncForPrimitive<long>("Fixnum", x => x.ToInteger());
            AddCreatorFuncForPrimitive<ScriptString>("String", x => x.AsString());
            // Each bound type adds three entries: its own creator plus Array and Hash binders over
            // it; foreach gives each lambda its own t.
            foreach (var t in Melbetro.Reflection.Utils.GetTypesWithAttribute<RubyClassBindAttribute>(null, false))
            {
                if (t.First.IsInterface)
                    creators.Add(Pair.New(t.Second.RubyClassName, t.First),
                        MakeTypeImplementingInterface(moduleBuilder, t.First, t.Second.BaseClass));
                else
                    creators.Add(Pair.New(t.Second.RubyClassName, t.First),
                        x => t.First.CreateInstance<Data, RubyObjectBindingMap>(x, this));
                creators.Add(Pair.New("Array", typeof(RubyArrayBinder<>).MakeGenericType(t.First)),
                    x => Activator.CreateInstance(typeof(RubyArrayBinder<>).MakeGenericType(t.First), (DataArray) x, this));
                creators.Add(Pair.New("Hash", typeof(RubyIntHashBinder<>).MakeGenericType(t.First)),
                    x => Activator.CreateInstance(typeof(RubyIntHashBinder<>).MakeGenericType(t.First), (DataHash) x, this));
            }
        }

        /// <summary>
        /// Registers one function under object, T and T?, so properties typed object, bool or bool?
        /// all resolve for "TrueClass"; a repeated class name makes Dictionary.Add throw.
        /// </summary>
        private void AddCreatorFuncForPrimitive<T>(string className, Func<Data, object> creatorFunc) where T : struct
        {
            creators.Add(Pair.New(className, typeof(object)), creatorFunc);
            creators.Add(Pair.New(className, typeof(T)), creatorFunc);
            creators.Add(Pair.New(className, typeof(T?)), creatorFunc);
        }

        protected Func<Data, object> MakeTypeImplementingInterface(ModuleBuilder moduleBuilder, Type interfaceType,
            Type baseClass)
        {
            // The type derives from the attribute's base class; the implementer adds the Data and
            // map fields, the two-argument constructor and a getter per property, and CreateType
            // bakes it so that single constructor can back the returned creator.
            var type = moduleBuilder.DefineType("Impl_{0}".F(interfaceType.Name), TypeAttributes.Public, baseClass);

            var ii = new BindToRubyObjectInterfaceImplementer(interfaceType, type);
            ii.SetDefaultMemberImplementationStrategy(MemberTypes.Property, new BindToRubyObjectAttribute());
            ii.Run(type);

            var ctor = type.CreateType().GetConstructors().Single();
            return x => ctor.InvokeConstructor_NoCatch(x, this);
        }

        /// <summary>
        /// Returns a mutable object.
        /// </summary>
        public T Get<T>(Data d)
        {
            return (T) GetInner(typeof(T), d);
        }

        /// <summary>
        /// Returns a mutable object.
        /// </summary>
        public object GetInner(Type t, Data d)
        {
            // Array and hash binders are built fresh on every call and skip both caches below.
            if (t.IsGenericType)
            {
                if (t.GetGenericTypeDefinition() == typeof(RubyArrayBinder<>))
                    return Activator.CreateInstance(t, d, this);
                if (t.GetGenericTypeDefinition() == typeof(RubyIntHashBinder<>))
                    return Activator.CreateInstance(t, d, this);
            }
            // Requests for Data, or a type derived from or implementing it, return d unchanged.
            if (t == typeof(Data) || t.IsSubclassOf(typeof(Data)) || t.GetInterfaces().Contains(typeof(Data)))
                return d;
            if (d == null)
                return null;
            // Objects keep their bound wrapper in __tag, set once by the first request; later
            // calls return that object whatever t they ask for.
            if (d is DataObjectBase)
            {
                var dob = (DataObjectBase) d;
                if (dob.__tag == null)
                    dob.__tag = creators[Pair.New(d.ClassName, t)](d);
                return dob.__tag;
            }
            // Cache at the mutable level
            object ret;
            // Other values are cached keyed only by the Data, so here too the first requested type
            // decides what later calls receive.
            if (!objects.TryGetValue(d, out ret))
                objects.Add(d, ret = creators[Pair.New(d.ClassName, t)](d));
            return ret;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class RubyClassBindAttribute : Attribute
    {
        public readonly string RubyClassName;
        /// <summary>
        /// Used only for interfaces, as the base class of the emitted implementation; defaults to
        /// object.
        /// </summary>
        public readonly Type BaseClass;

        public RubyClassBindAttribute(string rubyClassName)
            : this(rubyClassName, typeof(object))
        {
        }

        public RubyClassBindAttribute(string rubyClassName, Type baseClass)
        {
            RubyClassName = rubyClassName;
            BaseClass = baseClass;
        }
    }

    class BindToRubyObjectInterfaceImplementer : Melbetro.Reflection.InterfaceImplementer
    {
        internal readonly FieldBuilder obj;
        internal readonly FieldBuilder objectMap;

        public BindToRubyObjectInterfaceImplementer(Type interfaceType, TypeBuilder type)
            : base(interfaceType)
        {
            // The constructor emitted below stores its first argument in object and its second in
            // objectMap; the getters emitted by BindToRubyObjectAttribute.Run read both fields.
            obj = type.DefineField("object", typeof(Data), FieldAttributes.Private);
            objectMap = type.DefineField("objectMap", typeof(RubyObjectBindingMap), FieldAttributes.Private);

            var ctor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.HasThis,
                new[] {typeof(Data), typeof(RubyObjectBindingMap)});
            var il = ctor.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, obj);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_2);
            il.Emit(OpCodes.Stfld, objectMap);
            il.Emit(OpCodes.Ret);
        }

        protected override HashSet<Type> GetInterfacesToImplement(Type rootType)
        {
            var h = base.GetInterfacesToImplement(rootType);
            // Adds RubyRawObjectReference so each emitted type implements it alongside the bound
            // interface.
            h.Add(typeof(RubyRawObjectReference));
            return h;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BindToRubyObjectAttribute : Attribute, Melbetro.Reflection.ImplementationStrategyFactory,
        Melbetro.Reflection.ImplementationStrategy
    {
        public readonly string BindPath;

        public BindToRubyObjectAttribute()
            : this(null)
        {
        }

        public BindToRubyObjectAttribute(string bindPath)
        {
            BindPath = bindPath;
        }

        public Reflection.ImplementationStrategy GetStrategy(Reflection.InterfaceImplementer ii, MemberInfo member)
        {
            return this;
        }

        public void Run(Reflection.InterfaceImplementer ii, TypeBuilder type, MemberInfo member)
        {
            var rtn = (BindToRubyObjectInterfaceImplementer) ii;
            var property = (PropertyInfo) member;

            // Only get-only properties are supported; a setter throws while the type is being
            // built.
            if (property.CanWrite || !property.CanRead)
                throw new NotImplementedException();

            // Create the method to get the property
            var getMethod = type.DefineMethod("get_" + property.Name,
                MethodAttributes.Public | MethodAttributes.Virtual |
                MethodAttributes.HideBySig | MethodAttributes.SpecialName, property.PropertyType, new Type[0]);
            var getIL = getMethod.GetILGenerator();
            // Pushes the map first so it stays under the Data that the path calls transform, ready
            // to receive the final Get call.
            getIL.Emit(OpCodes.Ldarg_0);
            getIL.Emit(OpCodes.Ldfld, rtn.objectMap);
            getIL.Emit(OpCodes.Ldarg_0);
            getIL.Emit(OpCodes.Ldfld, rtn.obj);

            // Each segment replaces the Data on the stack with a child, names through the string
            // overload and numbers through the long one: "pages/0/list" emits Get(Get(Get(object,
            // "pages"), 0), "list"). "~raw_object" emits nothing, and an empty segment such as in
            // "a//b" makes n[0] throw.
            foreach (var n in (BindPath ?? property.Name).Split('/'))
            {
                if (char.IsLetter(n[0]) || n[0] == '_')
                {
                    Func<Data, string, Data> f = Exts_Data.Get;
                    getIL.Emit(OpCodes.Ldstr, n);
                    getIL.Emit(OpCodes.Call, f.Method);
                }
                else if (char.IsDigit(n[0]))
                {
                    Func<Data, long, Data> f = Exts_Data.Get;
                    getIL.Emit(OpCodes.Ldc_I8, long.Parse(n));
                    getIL.Emit(OpCodes.Call, f.Method);
                }
                else if (n == "~raw_object")
                    continue;
                else
                    throw new NotImplementedException();
            }
            // Converts the final Data to the property type through the map, so nested bindings and
            // caching apply to property values too.
            getIL.Emit(OpCodes.Call, typeof(RubyObjectBindingMap).GetMethod("Get").MakeGenericMethod(property.PropertyType));
            getIL.Emit(OpCodes.Ret);

            // Bind to the property
            var prop = type.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, null);
            prop.SetGetMethod(getMethod);
            // Ties the emitted getter to the interface getter explicitly rather than through name
            // matching.
            type.DefineMethodOverride(getMethod, property.GetGetMethod());
        }
    }
}
