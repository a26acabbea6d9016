using System;
using System.Collections.Generic;
using AutoMapper;

namespace Pos.Register.DataLake.MapperProfiles
{
  /// <summary>
  /// Represents utilities for AutoMapper library.
  /// </summary>
  public static class AutoMapperExtensions
  {
    /// <summary>
    /// Specifies properties to be ignored as mapping destination.
    /// </summary>
    /// <param name="expression">Mapping expression.</param>
    /// <param name="properties">Specifies <see cref="IEnumerable{String}"/> containing names of properties that will be ignored as mapping destination.</param>
    public static IMappingExpression<TSource, TDestination> IgnoreProperties<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression, IEnumerable<string> properties)
    {
      if (properties == null)
      {
        throw new ArgumentException(nameof(properties));
      }

      foreach (string item in properties)
      {
        // Members are ignored by string name, so a name that is not a destination member makes
        // AutoMapper throw when the map is configured.
        expression.ForMember(item, opt => opt.Ignore());
      }

      return expression;
    }
  }
}
