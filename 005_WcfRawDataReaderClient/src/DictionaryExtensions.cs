namespace System.Collections.Generic
{
    /// <summary>
    /// In this namespace so that every reader of the plug-in dictionaries sees it.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under the key, cast to exactly T; the default of T when there is no such key.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary.TryGetValue(key, out value) ? (T)value : default(T);
        }
    }
}
