/*
 * Exposes the assembly that contains this marker type through a static property.
 */
using System.Reflection;

namespace RestSharp.Authenticators.Digest;

static class AssemblyMarker {
    public static Assembly Self => typeof(AssemblyMarker).Assembly;
}
