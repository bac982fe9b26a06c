// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Reflection.TypeBuilderSupport: builds a class at run time
// (its own dynamic assembly and module) with attributes, auto-implemented properties and interfaces whose
// properties it implements, over System.Reflection.Emit. The caller finishes it with TypeBuilder.CreateType().
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Garvovex.Sense.ExtendedFramework.Reflection
{
    public static class TypeBuilderSupport
    {
        public static TypeBuilder CreateType(string assemblyName, string moduleName, string typeName)
        {
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(assemblyName), AssemblyBuilderAccess.Run);
            return assembly.DefineDynamicModule(moduleName).DefineType(typeName, TypeAttributes.Public | TypeAttributes.Class);
        }

        public static CustomAttributeBuilder CreateCustomAttribute(Type attributeType, Type[] constructorTypes, object[] constructorArguments)
        {
            return new CustomAttributeBuilder(attributeType.GetConstructor(constructorTypes), constructorArguments);
        }

        public static void AddAttribute(TypeBuilder typeBuilder, Type attributeType, Type[] constructorTypes, object[] constructorArguments)
        {
            typeBuilder.SetCustomAttribute(CreateCustomAttribute(attributeType, constructorTypes, constructorArguments));
        }

        /// <summary>The type implements the interface (and those it extends) with an auto-implemented property for each of their properties.</summary>
        public static void AddInterfaceAndProperties(TypeBuilder typeBuilder, Type interfaceType, CustomAttributeBuilder propertyAttribute)
        {
            foreach (var type in new[] { interfaceType }.Concat(interfaceType.GetInterfaces()))
            {
                typeBuilder.AddInterfaceImplementation(type);
                foreach (var property in type.GetProperties())
                {
                    CreateAutoImplementedProperty(typeBuilder, property.Name, property.PropertyType, propertyAttribute, property);
                }
            }
        }

        /// <summary>A public get/set property over a private field; given an interface property, its accessors implement that one's.</summary>
        public static PropertyBuilder CreateAutoImplementedProperty(TypeBuilder typeBuilder, string name, Type type,
            CustomAttributeBuilder propertyAttribute = null, PropertyInfo implementedProperty = null)
        {
            var field = typeBuilder.DefineField("_" + name, type, FieldAttributes.Private);
            var property = typeBuilder.DefineProperty(name, PropertyAttributes.None, type, null);
            var accessorAttributes = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;
            if (implementedProperty != null)
            {
                accessorAttributes |= MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.NewSlot;
            }

            var getter = typeBuilder.DefineMethod("get_" + name, accessorAttributes, type, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            var setter = typeBuilder.DefineMethod("set_" + name, accessorAttributes, null, new[] { type });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            property.SetGetMethod(getter);
            property.SetSetMethod(setter);
            if (propertyAttribute != null)
            {
                property.SetCustomAttribute(propertyAttribute);
            }

            if (implementedProperty?.GetMethod != null)
            {
                typeBuilder.DefineMethodOverride(getter, implementedProperty.GetMethod);
            }
            if (implementedProperty?.SetMethod != null)
            {
                typeBuilder.DefineMethodOverride(setter, implementedProperty.SetMethod);
            }
            return property;
        }
    }
}
