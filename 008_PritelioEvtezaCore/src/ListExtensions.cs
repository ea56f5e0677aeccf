using System;
using System.Collections.Generic;

namespace Pritelio.Evteza.Core {
  /// <summary>
  /// Contains extension methods for Lists.
  /// </summary>
  public static class ListExtensions {
    /// <summary>
    /// Sets each member of a list to a value using a seed and fill functor.
    /// </summary>
    /// <typeparam name="T">The type of element in the list.</typeparam>
    /// <param name="list">The list to fill.</param>
    /// <param name="filler">The user function which takes a seed and fills a list item.</param>
    public static void Fill<T>( this IList<T> list, Func<int, T> filler ) {
      // The count is read once, so a filler that adds or removes items does not change how many
      // slots are set.
      for ( int index = 0, count = list.Count; index < count; index++ ) {
        list[ index ] = filler( index );
      }
    }

    /// <summary>
    /// Use the Fisher-Yates shuffle to randomize the contents of the list.
    /// </summary>
    /// <typeparam name="T">The type of the elements in the list.</typeparam>
    /// <param name="list">The list to shuffle.</param>
    /// <param name="seed">The seed for the random number generator.</param>
    /// <remarks>
    /// https://en.wikipedia.org/wiki/Fisher–Yates_shuffle
    /// </remarks>
    public static void Shuffle<T>( this IList<T> list, int seed ) {
      // Create a random number generator.
      var rng = new Random( seed );

      // For each element in the list except the last...
      for ( var index = 0; index < list.Count - 1; ++index ) {
        // Randomize which element, from the current one to the end 
        // of the list, is swapped with the current one.
        var nextIndex = rng.Next( index, list.Count );

        // nextIndex may equal index, letting an item stay in place; this keeps every permutation
        // equally likely. The same seed always gives the same order.
        list.Swap( index, nextIndex );
      }
    }

    /// <summary>
    /// Swap two indices inside a list.
    /// </summary>
    /// <typeparam name="T">The type of the elements in the list.</typeparam>
    /// <param name="list">The list to manipulate.</param>
    /// <param name="index1">The first index of the two to swap.</param>
    /// <param name="index2">The second index of the two to swap.</param>
    public static void Swap<T>( this IList<T> list, int index1, int index2 ) {
      // Equal indices leave the list unchanged; an out-of-range index throws before anything is
      // written.
      var temp = list[ index1 ];
      list[ index1 ] = list[ index2 ];
      list[ index2 ] = temp;
    }
  }
}
