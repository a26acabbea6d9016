// Stand-in for the AutoMapper 7 configuration calls that the terminal client's mapping profiles
// (119) are written against: ResolveUsing, ConstructUsing(Func) and the source-member Ignore were removed in AutoMapper
// 8, and no registry serves a version that has them. Each hands on to the call of the served
// AutoMapper (10.1.1) that took its place: MapFrom and DoNotValidate.
using System;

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

        public static void Ignore(this ISourceMemberConfigurationExpression options)
        {
            options.DoNotValidate();
        }
    }
}
