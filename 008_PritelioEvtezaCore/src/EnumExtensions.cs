using System;
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Evteza.Core {
  /// <summary>
  /// Contains extension methods for enums.
  /// </summary>
  public static class EnumExtensions {
    /// <summary>
    /// Returns the values contained in the given enum.
    /// </summary>
    /// <typeparam name="T">The type of the enum.</typeparam>
    /// <returns>The values of the enum.</returns>
    public static IEnumerable<T> GetValues<T>() where T : struct {
      // The struct constraint does not limit T to enums; a non-enum T makes Enum.GetValues throw
      // ArgumentException when enumerated.
      return Enum.GetValues( typeof( T ) ).Cast<T>();
    }
  }
}
