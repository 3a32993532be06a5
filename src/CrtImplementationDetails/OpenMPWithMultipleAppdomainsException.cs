/*
 * Exception type with no members beyond its two constructors; the protected one rebuilds an
 * instance from serialized data, as a [Serializable] exception needs.
 */
namespace CrtImplementationDetails{
        #pragma warning disable 1591
    using System;
    using System.Linq;  using System.Text;

    [Serializable]
    class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context): base(info,context)
        {}

        public OpenMPWithMultipleAppdomainsException()
        {}
    }
}
