/*
 * Sends a separate unauthenticated request to the same URI and method to get a Digest challenge,
 * then reads realm, nonce and opaque from its WWW-Authenticate header. It answers with an MD5,
 * qop=auth response written into the original request's Authorization header. Any status other
 * than 401 on the challenge request throws.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RestSharp.Authenticators.Digest.Exceptions;

namespace RestSharp.Authenticators.Digest;

/// <summary>
/// Asks the server for its Digest challenge before each request and answers it in the request's
/// Authorization header (RFC 2617, MD5, qop=auth).
/// </summary>
public class DigestAuthenticator(string username, string password, int timeout, ILogger logger, IWebProxy proxy) : IAuthenticator {
    public async ValueTask Authenticate(IRestClient client, RestRequest request, CancellationToken cancellationToken) {
        var uri = client.BuildUri(request);
        var options = new RestClientOptions { Timeout = TimeSpan.FromMilliseconds(timeout), Proxy = proxy };
        using var challengeClient = new RestClient(options);
        // The probe runs on its own client, built only from the timeout and proxy, and sends no
        // body.
        var response = await challengeClient.ExecuteAsync(new RestRequest(uri, request.Method), cancellationToken);
        if (response.StatusCode != HttpStatusCode.Unauthorized)
            throw new UnexpectedStatusCodeException($"Expected 401, got {response.StatusCode}");

        // Each name=value pair becomes an entry, using the quoted value without its quotes or else
        // the bare token up to a space or comma; a repeated name makes ToDictionary throw.
        var challenge = Regex.Matches(response.GetHeaderValue("WWW-Authenticate") ?? "", @"(\w+)=(?:""([^""]*)""|([^\s,]+))")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
        var realm = challenge.GetHeader("realm");
        var nonce = challenge.GetHeader("nonce");
        logger?.LogDebug("Digest challenge: realm {Realm}, nonce {Nonce}", realm, nonce);

        var path = uri.PathAndQuery;
        // Eight random bytes give a 16-character hex client nonce, and with nc fixed at 00000001
        // every answer counts as the first use of its nonce.
        var cnonce = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(8));
        var ha1 = Hash($"{username}:{realm}:{password}");
        // For example, Method.Get on /hello.txt hashes "GET:/hello.txt".
        var ha2 = Hash($"{request.Method.ToString().ToUpperInvariant()}:{path}");
        var answer = Hash($"{ha1}:{nonce}:00000001:{cnonce}:auth:{ha2}");
        var header = $"Digest username=\"{username}\", realm=\"{realm}\", nonce=\"{nonce}\", uri=\"{path}\", qop=auth, nc=00000001, cnonce=\"{cnonce}\", response=\"{answer}\"";
        // opaque is echoed back only when the server sent one.
        if (challenge.TryGetValue("opaque", out var opaque))
            header += $", opaque=\"{opaque}\"";
        request.AddOrUpdateHeader(KnownHeaders.Authorization, header);
    }

    static string Hash(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}
