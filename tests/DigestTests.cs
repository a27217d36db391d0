/*
 * Integration tests that need a Digest-protected server on the local address, where alice/secret
 * can read hello.txt and open/hello.txt answers without a 401 challenge.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using RestSharp.Authenticators.Digest;
using RestSharp.Authenticators.Digest.Exceptions;
using Xunit;

namespace Tests;

public class DigestTests {
    const string Url = "http://127.0.0.1:8642";

    /// <summary>
    /// Each call builds a fresh client with a 5000 ms timeout and no logger or proxy.
    /// </summary>
    static Task<RestResponse> Get(string password, string path) =>
        new RestClient(new RestClientOptions(Url) { Authenticator = new DigestAuthenticator("alice", password, 5000, null, null) }).ExecuteAsync(new RestRequest(path));

    [Fact]
    public async Task RightPassword() {
        var response = await Get("secret", "hello.txt");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("hello\n", response.Content);
    }

    [Fact]
    public async Task WrongPassword() {
        // The challenge still succeeds, so the wrong answer comes back as the server's 401
        // response rather than an exception.
        Assert.Equal(HttpStatusCode.Unauthorized, (await Get("wrong", "hello.txt")).StatusCode);
    }

    [Fact]
    public async Task NoChallenge() {
        await Assert.ThrowsAsync<UnexpectedStatusCodeException>(() => Get("secret", "open/hello.txt"));
    }

    [Fact]
    public async Task Legacy() {
        var client = new RestClient(Url);
        var request = new RestRequest("hello.txt");
        // The header is set on the request first, then sent through a client that has no
        // authenticator.
        await DigestAuthenticatorLegacy.Create("alice", "secret").AuthenticateAsync(client, request);
        Assert.Equal(HttpStatusCode.OK, (await client.ExecuteAsync(request)).StatusCode);
    }
}
