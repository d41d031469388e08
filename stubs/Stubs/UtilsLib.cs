// Stand-in for PRIRORA.UtilsLib: the singleton holder.
using System;

namespace PRIRORA.UtilsLib
{
    /// <summary>
    /// Holds the one instance of T, made on first use; thread-safe.
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> s_instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return s_instance.Value; }
        }
    }
}
