using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace RestSharp.Authenticators.Digest {
    /// <summary>
    /// Provides backward-compatibility methods for users upgrading from v1.x.
    /// </summary>
    public static class DigestAuthenticatorLegacy {
        /// <summary>
        /// Backward-compatible wrapper. Use <c>Authenticate(client, request, cancellationToken)</c> directly.
        /// </summary>
        [Obsolete("Use Authenticate(client, request, cancellationToken) instead. This overload exists for backward compatibility with RestSharp < 114.")]
        public static ValueTask AuthenticateAsync(this DigestAuthenticator authenticator, IRestClient client, RestRequest request)
            => authenticator.Authenticate(client, request, CancellationToken.None);

        /// <summary>
        /// Backward-compatible factory that preserves the v1.x parameter order (logger before timeout).
        /// </summary>
        [Obsolete("Use the DigestAuthenticator constructor directly. This method preserves the v1.x parameter order (logger before timeout) for backward compatibility.")]
        public static DigestAuthenticator Create(string username, string password, ILogger logger, int timeout = 100000)
            => new(username, password, timeout, logger, null);

        /// <summary>
        /// Backward-compatible factory with default timeout and no logger.
        /// </summary>
        [Obsolete("Use the DigestAuthenticator constructor directly. This method exists for backward compatibility with v1.x.")]
        public static DigestAuthenticator Create(string username, string password)
            => new(username, password, 100000, null, null);
    }
}
