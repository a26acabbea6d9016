// Stand-in for the AutoMapper 7 configuration calls that the terminal client's mapping profiles
// (119) are written against: ResolveUsing, ConstructUsing(Func) and the source-member Ignore were removed in AutoMapper
// 8, and no registry serves a version that has them (also the register data lake's (163)
// ResolveUsing(resolver instance) and AddProfiles(assemblies)). Each hands on to the call of the served
// AutoMapper (10.1.1) that took its place: MapFrom and DoNotValidate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AutoMapper
{
    public static class AutoMapper7Extensions
    {
        public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> options, Func<TSource, TResult> resolver)
        {
            options.MapFrom((source, destination) => resolver(source));
        }

        public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> options, Func<TSource, TDestination, TResult> resolver)
        {
            options.MapFrom(resolver);
        }

        public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> options, Func<TSource, TDestination, TMember, ResolutionContext, TResult> resolver)
        {
            options.MapFrom(resolver);
        }

        public static IMappingExpression<TSource, TDestination> ConstructUsing<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> expression, Func<TSource, TDestination> constructor)
        {
            return expression.ConstructUsing((source, context) => constructor(source));
        }

        public static void ResolveUsing<TSource, TMember>(
            this ICtorParamConfigurationExpression<TSource> options, Func<TSource, TMember> resolver)
        {
            options.MapFrom((source, context) => resolver(source));
        }

        public static void ResolveUsing<TSource, TDestination, TMember>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> options, IValueResolver<TSource, TDestination, TMember> resolver)
        {
            options.MapFrom(resolver);
        }

        public static void AddProfiles(this IMapperConfigurationExpression configuration, IEnumerable<Assembly> assemblies)
        {
            // AutoMapper 7 added each profile class of the assemblies; a type that cannot load (WPF
            // under Mono) holds no profile and is skipped.
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(i => i != null).ToArray();
                }
                foreach (Type type in types.Where(IsProfile))
                {
                    configuration.AddProfile(type);
                }
            }
        }

        private static bool IsProfile(Type type)
        {
            try
            {
                return typeof(Profile).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.IOException)
            {
                return false;
            }
        }

        public static void Ignore(this ISourceMemberConfigurationExpression options)
        {
            options.DoNotValidate();
        }
    }
}
